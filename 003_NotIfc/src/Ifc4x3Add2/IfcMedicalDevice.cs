/*
 * Holds one medical device occurrence of an IFC STEP model stored in an IfcDatabase: the flow
 * terminal attributes plus a predefined device type. Spawn, the string parser and AddCopyTo all
 * end in the public constructor, which hashes the content attributes and then registers the object
 * in its database. ToString writes the entity back as a STEP line. SameData and SameContent
 * compare attribute entries directly. DeepHash and DeepEquals follow references through each
 * object's own database and also count the add-on entities listed under this object's IfcId.
 */
using System.Collections.Generic;
using Obtevia;
using static ImportIO;



namespace NotIfc.Ifc4x3Add2
{
  using static ImportDeepComparison;



  public sealed class IfcMedicalDevice : IfcFlowTerminal
  {
    /// <summary>
    /// Set once in the private constructor; when the parser cannot read it, it holds a Null entry
    /// whose value is IfcMedicalDeviceTypeEnum.NULL.
    /// </summary>
    public readonly Entry<IfcMedicalDeviceTypeEnum> PredefinedType;

    public override IfcClassId ClassId() => IfcClassId.IfcMedicalDevice;

    /// <summary>
    /// The content hash covers every attribute except the global id and owner history, which is
    /// exactly the list SameContent compares.
    /// </summary>
    public IfcMedicalDevice(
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
      Entry<IfcMedicalDeviceTypeEnum> predefinedType_9)
      : this(database, id,
        globalId_1,
        ownerHistory_2,
        name_3,
        description_4,
        objectType_5,
        objectPlacement_6,
        representation_7,
        tag_8,
        predefinedType_9,
        ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
    {
      // Registration comes after the private and base constructors have set every field, including
      // PredefinedType, so the database only receives a fully built object.
      AddToDatabase();
    }

    /// <summary>
    /// The hash arrives as a parameter because C# allows no statements before a constructor
    /// initializer, and the base constructor needs it. This constructor does not register the
    /// object itself.
    /// </summary>
    private IfcMedicalDevice(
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
      Entry<IfcMedicalDeviceTypeEnum> predefinedType_9,
      uint contentHash)
      : base(database, id,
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
    /// Creates a device with the next free id in db. For example, if db.MaxIfcId() returns 41, the
    /// new entity becomes #42.
    /// </summary>
    public static IfcMedicalDevice Spawn(
      IfcDatabase db,
      QGuid globalId_1,
      Entry<IfcId> ownerHistory_2,
      Entry<IfcId> name_3,
      Entry<IfcId> description_4,
      Entry<IfcId> objectType_5,
      Entry<IfcId> objectPlacement_6,
      Entry<IfcId> representation_7,
      Entry<IfcId> tag_8,
      Entry<IfcMedicalDeviceTypeEnum> predefinedType_9)
    {
      // The guid check runs before an id is taken or the object is built, so a duplicate guid
      // throws without registering anything.
      if (db.GetIfcIdForGuid(globalId_1) != null) throw new System.Exception("IfcMedicalDevice.Spawn : database already contains guid " + globalId_1.IfcGuid);

      return new IfcMedicalDevice(db,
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
    /// Reads data[1] through data[8] as OwnerHistory through PredefinedType; data[0] is not read
    /// here, since the global id comes in as its own parameter. A failed attribute logs an error,
    /// falls back to a Null entry and clears ok, but parsing goes on and the object is still built
    /// and registered. Callers must therefore check the returned bool, not just the object.
    /// </summary>
    public static (bool, IfcBase) TryMedicalDeviceFromIfcString(
      IfcDatabase database,
      IfcId id,
      QGuid globalId_1,
      List<string> data)
    {
      string x;
      bool ok = true;

      // An index past the end of data reads as "$", the STEP null token. With data.Count of 6,
      // indices 6, 7 and 8 (Representation, Tag, PredefinedType) all get "$".
      x = 1 < data.Count ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(x, out Entry<IfcId> ownerHistory_2))
      {
        ok = false;
        Messages.Handle(Messages.Type.Error, "IfcMedicalDevice " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + x);
        ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      x = 2 < data.Count ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(x, out Entry<IfcId> name_3))
      {
        ok = false;
        Messages.Handle(Messages.Type.Error, "IfcMedicalDevice " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + x);
        name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      x = 3 < data.Count ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(x, out Entry<IfcId> description_4))
      {
        ok = false;
        Messages.Handle(Messages.Type.Error, "IfcMedicalDevice " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + x);
        description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      x = 4 < data.Count ? data[4] : "$";
      if (!ImportIO.TryFromIfcString(x, out Entry<IfcId> objectType_5))
      {
        ok = false;
        Messages.Handle(Messages.Type.Error, "IfcMedicalDevice " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + x);
        objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      x = 5 < data.Count ? data[5] : "$";
      if (!ImportIO.TryFromIfcString(x, out Entry<IfcId> objectPlacement_6))
      {
        ok = false;
        Messages.Handle(Messages.Type.Error, "IfcMedicalDevice " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + x);
        objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      x = 6 < data.Count ? data[6] : "$";
      if (!ImportIO.TryFromIfcString(x, out Entry<IfcId> representation_7))
      {
        ok = false;
        Messages.Handle(Messages.Type.Error, "IfcMedicalDevice " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + x);
        representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      x = 7 < data.Count ? data[7] : "$";
      if (!ImportIO.TryFromIfcString(x, out Entry<IfcId> tag_8))
      {
        ok = false;
        Messages.Handle(Messages.Type.Error, "IfcMedicalDevice " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + x);
        tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      x = 8 < data.Count ? data[8] : "$";
      if (!ImportIO.TryFromIfcString(x, out Entry<IfcMedicalDeviceTypeEnum> predefinedType_9))
      {
        ok = false;
        Messages.Handle(Messages.Type.Error, "IfcMedicalDevice " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcMedicalDeviceTypeEnum> from " + x);
        // The enum fallback pairs the Null flag with the NULL value. The content hash skips the
        // value byte for any flag other than Value.
        predefinedType_9 = new Entry<IfcMedicalDeviceTypeEnum>(DataEntry.Null, IfcMedicalDeviceTypeEnum.NULL);
      }
      return (ok, new IfcMedicalDevice(database, id,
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
    /// The attribute order here must match the index order the parser reads. Name, Description,
    /// ObjectType and Tag go through SelectToIfcString with the database; the other entries format
    /// themselves.
    /// </summary>
    public override string ToString() =>
      IfcId.ToIfcString() + "= IFCMEDICALDEVICE(" +
      GlobalId.ToIfcString() + "," +
      OwnerHistory.ToIfcString() + "," +
      ImportIO.SelectToIfcString(Name, Database) + "," +
      ImportIO.SelectToIfcString(Description, Database) + "," +
      ImportIO.SelectToIfcString(ObjectType, Database) + "," +
      ObjectPlacement.ToIfcString() + "," +
      Representation.ToIfcString() + "," +
      ImportIO.SelectToIfcString(Tag, Database) + "," +
      PredefinedType.ToIfcString() + ");";

    /// <summary>
    /// PredefinedType is an enum and holds no id, so the base list of references is complete.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();

    /// <summary>
    /// Each reference is translated through map, so the entities it points to should already be
    /// mapped before this runs. PredefinedType is copied unchanged.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      var globalId_1 = IfcId.IfcIdCopy(map);
      var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
      var name_3 = Name.IfcIdCopy(map);
      var description_4 = Description.IfcIdCopy(map);
      var objectType_5 = ObjectType.IfcIdCopy(map);
      var objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
      var representation_7 = Representation.IfcIdCopy(map);
      var tag_8 = Tag.IfcIdCopy(map);
      var predefinedType_9 = PredefinedType;

      // The mapped IfcId fills the id slot and the original GlobalId is passed on, so the copy
      // keeps its guid in the other database. The constructor registers the copy there, which is
      // why its result is discarded.
      new IfcMedicalDevice(other,
        globalId_1,
        GlobalId,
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
    /// Widens SameContent by also requiring the same global id and owner history entries.
    /// </summary>
    public override bool SameData(IIfcBase item) => item is IfcMedicalDevice i && GlobalId == i.GlobalId && OwnerHistory == i.OwnerHistory && SameContent(i);

    public override bool SameContent(IIfcBase item) => item is IfcMedicalDevice i && Name == i.Name && Description == i.Description && ObjectType == i.ObjectType && ObjectPlacement == i.ObjectPlacement && Representation == i.Representation && Tag == i.Tag && PredefinedType == i.PredefinedType;

    private static uint ComputeContentHash(
      Entry<IfcId> name_3,
      Entry<IfcId> description_4,
      Entry<IfcId> objectType_5,
      Entry<IfcId> objectPlacement_6,
      Entry<IfcId> representation_7,
      Entry<IfcId> tag_8,
      Entry<IfcMedicalDeviceTypeEnum> predefinedType_9)
    {
      var hash = new Crc32();
      ImportIO.Add(hash, name_3);
      ImportIO.Add(hash, description_4);
      ImportIO.Add(hash, objectType_5);
      ImportIO.Add(hash, objectPlacement_6);
      ImportIO.Add(hash, representation_7);
      ImportIO.Add(hash, tag_8);
      // The flag byte is always hashed, and the value byte only when the flag is Value. Two Null
      // entries therefore hash alike whatever enum value they carry.
      hash.Add((byte)predefinedType_9.Data);
      if (predefinedType_9.Data == DataEntry.Value) hash.Add((byte)predefinedType_9.Value);
      return hash.Inverse;
    }

    /// <summary>
    /// Returns nothing, so this entity is never treated as an add-on of another IfcId.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo() => System.Linq.Enumerable.Empty<IfcId>();

    /// <summary>
    /// Hashes the same attributes as the content hash, but resolves each reference through Database
    /// and addOns rather than hashing the raw id.
    /// </summary>
    public override uint DeepHash(
      Dictionary<IfcId, List<IfcId>> addOns,
      bool callAsAddOn)
    {
      var hash = new Crc32();
      ImportDeepComparison.AddDeepHash(hash, Database, Name, addOns);
      ImportDeepComparison.AddDeepHash(hash, Database, Description, addOns);
      ImportDeepComparison.AddDeepHash(hash, Database, ObjectType, addOns);
      ImportDeepComparison.AddDeepHash(hash, Database, ObjectPlacement, addOns);
      ImportDeepComparison.AddDeepHash(hash, Database, Representation, addOns);
      ImportDeepComparison.AddDeepHash(hash, Database, Tag, addOns);
      hash.Add((byte)PredefinedType.Data);
      if (PredefinedType.Data == DataEntry.Value) hash.Add((byte)PredefinedType.Value);
      // A null addOns map, or no entry for this IfcId, gives null, which is passed on as "no
      // add-ons".
      var thisAddOns = addOns is not null && addOns.TryGetValue(IfcId, out var ta) ? ta : null;
      // Folds in the hash of the entities attached to this object, so two devices that differ only
      // in their add-ons hash differently.
      hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
      return hash.Inverse;
    }

    /// <summary>
    /// Checks attributes in the order DeepHash uses and returns false at the first mismatch. Each
    /// side resolves its references in its own database and add-on map, so objects from two
    /// databases can be compared.
    /// </summary>
    public override bool DeepEquals(
      Dictionary<IfcId, List<IfcId>> thisAddOns,
      IIfcBase item,
      Dictionary<IfcId, List<IfcId>> itemAddOns,
      bool callAsAddOn)
    {
      if (item is null) return false;
      if (item is not IfcMedicalDevice converted) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns,
              converted.Database, converted.Name, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns,
              converted.Database, converted.Description, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns,
              converted.Database, converted.ObjectType, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns,
              converted.Database, converted.ObjectPlacement, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns,
              converted.Database, converted.Representation, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns,
              converted.Database, converted.Tag, itemAddOns)) return false;
      // The enum holds no reference, so it is compared as a plain entry.
      if (PredefinedType != converted.PredefinedType) return false;

      var thisSrlAddOns = thisAddOns is not null && thisAddOns.TryGetValue(IfcId, out var ta) ? ta : null;
      var itemSrlAddOns = itemAddOns is not null && itemAddOns.TryGetValue(converted.IfcId, out var ia) ? ia : null;
      // Only after all attributes match are the two add-on lists compared, each looked up under
      // its own object's IfcId.
      return SharedDeepComparison.DeepEqualsExpressSet(Database, thisSrlAddOns, thisAddOns,
              converted.Database, itemSrlAddOns, itemAddOns, true );
    }
  }
}
