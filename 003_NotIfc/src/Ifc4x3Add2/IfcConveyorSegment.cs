/*
 * Models a conveyor segment object identified by a global id, adding a predefined type to the
 * inherited object attributes. The content hash and SameContent cover every attribute except the
 * global id and owner history, which SameData checks on top. Spawn rejects a global id already
 * present in the database; otherwise it registers a new instance under the next free id without
 * looking for equal content. Parsing, writing, copying and deep hashing and equality handle the
 * attributes in declaration order. The deep operations follow references into the database and mix
 * in the add-on set registered for the object.
 */
using System.Linq;
using System.Collections.Generic;
using Obtevia;
using static Obtevia.Messages;

namespace NotIfc.Ifc4x3Add2
{
  public sealed class IfcConveyorSegment : IfcFlowSegment
  {
    /// <summary>
    /// An enum entry, hashed and compared as a tag plus value rather than followed as a reference.
    /// </summary>
    public readonly Entry<IfcConveyorSegmentTypeEnum> PredefinedType;
    public override IfcClassId ClassId() { return IfcClassId.IfcConveyorSegment; }

    /// <summary>
    /// The hash leaves out the global id and owner history, matching what SameContent compares. The
    /// instance is registered once the private constructor has stored every field.
    /// </summary>
    public IfcConveyorSegment(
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
      Entry<IfcConveyorSegmentTypeEnum> predefinedType_9)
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
    { AddToDatabase(); }

    /// <summary>
    /// Stores the predefined type after the base constructor has taken the inherited attributes and
    /// the hash; it does not register the instance.
    /// </summary>
    private IfcConveyorSegment(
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
      Entry<IfcConveyorSegmentTypeEnum> predefinedType_9,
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

    public static IfcConveyorSegment Spawn(
      IfcDatabase db,
      QGuid globalId_1,
      Entry<IfcId> ownerHistory_2,
      Entry<IfcId> name_3,
      Entry<IfcId> description_4,
      Entry<IfcId> objectType_5,
      Entry<IfcId> objectPlacement_6,
      Entry<IfcId> representation_7,
      Entry<IfcId> tag_8,
      Entry<IfcConveyorSegmentTypeEnum> predefinedType_9)
    {
      // A global id the database already maps to an id causes an exception, so callers must pass a
      // guid the database does not yet hold.
      if (db.GetIfcIdForGuid(globalId_1).HasValue)
        throw new System.Exception(
          "IfcConveyorSegment.Spawn : database already contains guid " +
          globalId_1.IfcGuid);
      // The new id is one past the current maximum, so a maximum of 40 gives 41. The public
      // constructor adds the object to db.
      return new IfcConveyorSegment(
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
    /// Attribute n is read from data[n-1], starting at index 1 because the global id arrives
    /// already parsed as globalId_1. Missing indexes read as "$". Each failed parse logs an error,
    /// clears success and uses a null entry, so the returned object is built and registered even
    /// when success is false.
    /// </summary>
    public static (bool success, IfcBase result) TryConveyorSegmentFromIfcString(
      IfcDatabase database,
      IfcId id,
      QGuid globalId_1,
      List<string> data)
    {
      string str;
      bool success = true;
      
      str = data.Count > 1 ? data[1] : "$";
      Entry<IfcId> ownerHistory_2;
      if (!ImportIO.TryFromIfcString(str, out ownerHistory_2))
      {
        success = false;
        Messages.Handle(Type.Error, "IfcConveyorSegment " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
        ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      str = data.Count > 2 ? data[2] : "$";
      Entry<IfcId> name_3;
      if (!ImportIO.TryFromIfcString(str, out name_3))
      {
        success = false;
        Messages.Handle(Type.Error, "IfcConveyorSegment " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
        name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      str = data.Count > 3 ? data[3] : "$";
      Entry<IfcId> description_4;
      if (!ImportIO.TryFromIfcString(str, out description_4))
      {
        success = false;
        Messages.Handle(Type.Error, "IfcConveyorSegment " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
        description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      str = data.Count > 4 ? data[4] : "$";
      Entry<IfcId> objectType_5;
      if (!ImportIO.TryFromIfcString(str, out objectType_5))
      {
        success = false;
        Messages.Handle(Type.Error, "IfcConveyorSegment " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
        objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      str = data.Count > 5 ? data[5] : "$";
      Entry<IfcId> objectPlacement_6;
      if (!ImportIO.TryFromIfcString(str, out objectPlacement_6))
      {
        success = false;
        Messages.Handle(Type.Error, "IfcConveyorSegment " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
        objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      str = data.Count > 6 ? data[6] : "$";
      Entry<IfcId> representation_7;
      if (!ImportIO.TryFromIfcString(str, out representation_7))
      {
        success = false;
        Messages.Handle(Type.Error, "IfcConveyorSegment " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
        representation_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      str = data.Count > 7 ? data[7] : "$";
      Entry<IfcId> tag_8;
      if (!ImportIO.TryFromIfcString(str, out tag_8))
      {
        success = false;
        Messages.Handle(Type.Error, "IfcConveyorSegment " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
        tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      // The enum falls back to its own null member, just as the reference attributes above fall
      // back to a null id.
      str = data.Count > 8 ? data[8] : "$";
      Entry<Ifc4x3Add2.IfcConveyorSegmentTypeEnum> predefinedType_9;
      if (!ImportIO.TryFromIfcString(str, out predefinedType_9))
      {
        success = false;
        Messages.Handle(Type.Error, "IfcConveyorSegment " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcConveyorSegmentTypeEnum> from " + str);
        predefinedType_9 = new Entry<Ifc4x3Add2.IfcConveyorSegmentTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcConveyorSegmentTypeEnum.NULL);
      }
      return (success, new IfcConveyorSegment(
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
    /// Writes the record with the global id first. Name, Description, ObjectType and Tag go through
    /// the select writer with the database, and the remaining attributes go through the plain
    /// writer.
    /// </summary>
    public override string ToString()
    {
      return ImportIO.ToIfcString(IfcId) + "= IFCCONVEYORSEGMENT(" +
          global::ImportIO.ToIfcString(GlobalId) + "," +
          ImportIO.ToIfcString(OwnerHistory) + "," +
          ImportIO.SelectToIfcString(Name, Database) + "," +
          ImportIO.SelectToIfcString(Description, Database) + "," +
          ImportIO.SelectToIfcString(ObjectType, Database) + "," +
          ImportIO.ToIfcString(ObjectPlacement) + "," +
          ImportIO.ToIfcString(Representation) + "," +
          ImportIO.SelectToIfcString(Tag, Database) + "," +
          ImportIO.ToIfcString(PredefinedType) +
          ");";
    }
    /// <summary>
    /// PredefinedType is an enum, so the base class's references are the complete set.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      return base.ReferencedIfcIds();
    }
    /// <summary>
    /// Every reference attribute, owner history included, is translated through map, while GlobalId
    /// and PredefinedType are copied as they are. No guid check is made here as Spawn does, and the
    /// public constructor registers the copy in other.
    /// </summary>
    public override void AddCopyTo(
      Dictionary<IfcId, IfcId> map,
      IfcDatabase other)
    {
      IfcId newId = SharedExtensions.IfcIdCopy(IfcId, map);
      Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
      Entry<IfcId> name_3 = Name.IfcIdCopy(map);
      Entry<IfcId> description_4 = Description.IfcIdCopy(map);
      Entry<IfcId> objectType_5 = ObjectType.IfcIdCopy(map);
      Entry<IfcId> objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
      Entry<IfcId> representation_7 = Representation.IfcIdCopy(map);
      Entry<IfcId> tag_8 = Tag.IfcIdCopy(map);
      new IfcConveyorSegment(
        other,
        newId,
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
    /// Full equality: compares the global id and owner history, then the content fields through
    /// SameContent.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
      if (item == null)
        return false;
      IfcConveyorSegment o = item as IfcConveyorSegment;
      if (o == null)
        return false;
      return
        GlobalId == o.GlobalId &&
        OwnerHistory == o.OwnerHistory &&
        SameContent(o);
    }
    
    /// <summary>
    /// Compares the seven content attributes with ==, skipping the global id and owner history;
    /// these are the same fields that feed the content hash.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
      if (item == null)
        return false;
      IfcConveyorSegment o = item as IfcConveyorSegment;
      if (o == null)
        return false;
      return
        Name == o.Name &&
        Description == o.Description &&
        ObjectType == o.ObjectType &&
        ObjectPlacement == o.ObjectPlacement &&
        Representation == o.Representation &&
        Tag == o.Tag &&
        PredefinedType == o.PredefinedType;
    }
    /// <summary>
    /// Adds the seven content attributes to a CRC32 in declaration order. For the enum, the tag
    /// byte goes in first and the value byte only when a value is present, so null or unset entries
    /// hash alike.
    /// </summary>
    private static uint ComputeContentHash(
      Entry<IfcId> name_3,
      Entry<IfcId> description_4,
      Entry<IfcId> objectType_5,
      Entry<IfcId> objectPlacement_6,
      Entry<IfcId> representation_7,
      Entry<IfcId> tag_8,
      Entry<IfcConveyorSegmentTypeEnum> predefinedType_9)
    {
      Crc32 id = new Crc32();
      ImportIO.Add(id, name_3);
      ImportIO.Add(id, description_4);
      ImportIO.Add(id, objectType_5);
      ImportIO.Add(id, objectPlacement_6);
      ImportIO.Add(id, representation_7);
      ImportIO.Add(id, tag_8);
      id.Add((byte)predefinedType_9.Data);
      if (predefinedType_9.Data == DataEntry.Value)
        id.Add((byte)predefinedType_9.Value);
      return id.Inverse;
    }
    
    public override IEnumerable<IfcId> AddOnTo() { return System.Linq.Enumerable.Empty<IfcId>(); }

    /// <summary>
    /// Hashes the same seven attributes as the content hash but follows each reference into
    /// Database. The global id and owner history stay out, so two segments differing only there
    /// hash equally. The add-on set registered for this id is mixed in last, or a null list when
    /// none is registered.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      Crc32 c = new Crc32();
      ImportDeepComparison.AddDeepHash(c, Database, Name, addOns);
      ImportDeepComparison.AddDeepHash(c, Database, Description, addOns);
      ImportDeepComparison.AddDeepHash(c, Database, ObjectType, addOns);
      ImportDeepComparison.AddDeepHash(c, Database, ObjectPlacement, addOns);
      ImportDeepComparison.AddDeepHash(c, Database, Representation, addOns);
      ImportDeepComparison.AddDeepHash(c, Database, Tag, addOns);
      c.Add((byte)PredefinedType.Data);
      if (PredefinedType.Data == DataEntry.Value)
        c.Add((byte)PredefinedType.Value);
      List<IfcId> lib = addOns != null && addOns.TryGetValue(IfcId, out var idb) ? idb : null;
      c.Add(SharedDeepComparison.DeepHashExpressSet(Database, lib, addOns, true));
      return c.Inverse;
    }

    /// <summary>
    /// Compares reference attributes deeply and PredefinedType directly, in the order DeepHash
    /// uses, and stops at the first difference; the global id and owner history are not compared.
    /// The add-on lists looked up under each side's own id, null when absent, are compared last.
    /// </summary>
    public override bool DeepEquals(
      Dictionary<IfcId, List<IfcId>> thisAddOns,
      IIfcBase item,
      Dictionary<IfcId, List<IfcId>> itemAddOns,
      bool callAsAddOn)
    {
      if (item == null)
        return false;
      IfcConveyorSegment i = item as IfcConveyorSegment;
      if (i == null)
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, i.Database, i.Name, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, i.Database, i.Description, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, i.Database, i.ObjectType, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, i.Database, i.ObjectPlacement, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, i.Database, i.Representation, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, i.Database, i.Tag, itemAddOns))
        return false;
      if (PredefinedType != i.PredefinedType)
        return false;
      List<IfcId> lia = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var ibb) ? ibb : null;
      List<IfcId> lib = itemAddOns != null && itemAddOns.TryGetValue(i.IfcId, out var icb) ? icb : null;
      return SharedDeepComparison.DeepEqualsExpressSet(
        Database, lia, thisAddOns,
        i.Database, lib, itemAddOns, true);
    }

  }
}
