/*
 * Represents one air terminal box entity inside an IfcDatabase and covers its creation, text
 * import and export, copying, and shallow and deep comparison. Every construction path ends in the
 * public constructor. That constructor computes a CRC32 content hash over all attributes except
 * GlobalId and OwnerHistory, then calls AddToDatabase, so building an instance also registers it.
 * Spawn picks a fresh id, while the string importer keeps the id it is given. SameContent and
 * ComputeContentHash cover the same fields. DeepHash and DeepEquals follow the same fields in the
 * same order and also take in the add-on lists keyed by IfcId.
 */
#pragma warning disable CS0162

namespace NotIfc.Ifc4x3Add2
{
  public sealed class IfcAirTerminalBox: IfcFlowController
  {
    /// <summary>
    /// The only attribute added on top of the flow controller base. It is an enum entry rather than
    /// a reference, so it is compared with == and hashed as raw bytes instead of being followed
    /// into the database.
    /// </summary>
    public readonly Entry<IfcAirTerminalBoxTypeEnum> PredefinedType;

    public override IfcClassId ClassId() => IfcClassId.IfcAirTerminalBox;

    /// <summary>
    /// The content hash is computed from the arguments before the chained constructor runs.
    /// AddToDatabase runs in the body, after every field including PredefinedType has been set.
    /// </summary>
    public IfcAirTerminalBox(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcAirTerminalBoxTypeEnum> predefinedType_9): this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9)) => AddToDatabase();

    /// <summary>
    /// Takes an already computed hash and does not register the entity itself. Being private, it is
    /// reached only through the public constructor, which does the registering.
    /// </summary>
    IfcAirTerminalBox(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcAirTerminalBoxTypeEnum> predefinedType_9, uint contentHash): base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash) { PredefinedType = predefinedType_9; }

    /// <summary>
    /// Throws if db already maps this GlobalId. Otherwise it uses the id after the current maximum:
    /// a database whose highest id is 41 gives the new entity id 42.
    /// </summary>
    public static IfcAirTerminalBox Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcAirTerminalBoxTypeEnum> predefinedType_9) => db.GetIfcIdForGuid(globalId_1).HasValue ? throw new System.Exception("IfcAirTerminalBox.Spawn : database already contains guid " + globalId_1.IfcGuid) : new IfcAirTerminalBox(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);

    /// <summary>
    /// Parses the positional attribute strings of one entity line. data[0] is not read because the
    /// guid arrives already parsed as globalId_1. Positions 1 to 8 map in order to OwnerHistory,
    /// Name, Description, ObjectType, ObjectPlacement, Representation, Tag and PredefinedType.
    /// </summary>
    public static (bool, IfcBase) TryAirTerminalBoxFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, System.Collections.Generic.List<string> data)
    {
      var success = true;
      // A position beyond the end of data is read as "$", the STEP unset marker. A list of four
      // items therefore parses positions 4 to 8 from "$".
      var input0 = 1 < data.Count ? data[1] : "$";
      // A failed parse does not stop the import. The error is reported, success drops to false,
      // and the attribute becomes a Null entry so the remaining attributes are still read.
      if (!ImportIO.TryFromIfcString(input0, out Entry<IfcId> ownerHistory_2))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAirTerminalBox " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + input0);
        ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      var input1 = 2 < data.Count ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(input1, out Entry<IfcId> name_3))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAirTerminalBox " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + input1);
        name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      var input2 = 3 < data.Count ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(input2, out Entry<IfcId> description_4))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAirTerminalBox " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + input2);
        description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      var input3 = 4 < data.Count ? data[4] : "$";
      if (!ImportIO.TryFromIfcString(input3, out Entry<IfcId> objectType_5))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAirTerminalBox " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + input3);
        objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      var input4 = 5 < data.Count ? data[5] : "$";
      if (!ImportIO.TryFromIfcString(input4, out Entry<IfcId> objectPlacement_6))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAirTerminalBox " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + input4);
        objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      var input5 = 6 < data.Count ? data[6] : "$";
      if (!ImportIO.TryFromIfcString(input5, out Entry<IfcId> representation_7))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAirTerminalBox " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + input5);
        representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      var input6 = 7 < data.Count ? data[7] : "$";
      if (!ImportIO.TryFromIfcString(input6, out Entry<IfcId> tag_8))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAirTerminalBox " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + input6);
        tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      var input7 = 8 < data.Count ? data[8] : "$";
      // The enum has its own fallback, IfcAirTerminalBoxTypeEnum.NULL, because IfcId.Null does not
      // fit this entry type.
      if (!ImportIO.TryFromIfcString(input7, out Entry<IfcAirTerminalBoxTypeEnum> predefinedType_9))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAirTerminalBox " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcAirTerminalBoxTypeEnum> from " + input7);
        predefinedType_9 = new Entry<IfcAirTerminalBoxTypeEnum>(DataEntry.Null, IfcAirTerminalBoxTypeEnum.NULL);
      }
      // The entity is built, and so added to database by the public constructor, even when success
      // is false. Callers must check the flag, not merely whether an entity came back.
      return (success, new IfcAirTerminalBox(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
    }

    /// <summary>
    /// Attributes are written in the order the importer reads them. Name, Description, ObjectType
    /// and Tag go through SelectToIfcString with the database; the others use plain ToIfcString.
    /// </summary>
    public override string ToString() => IfcId.ToIfcString() + "= IFCAIRTERMINALBOX(" + GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + Name.SelectToIfcString(Database) + "," + Description.SelectToIfcString(Database) + "," + ObjectType.SelectToIfcString(Database) + "," + ObjectPlacement.ToIfcString() + "," + Representation.ToIfcString() + "," + Tag.SelectToIfcString(Database) + "," + PredefinedType.ToIfcString() + ");";

    /// <summary>
    /// PredefinedType holds no reference, so the referenced ids are exactly those the base reports.
    /// </summary>
    public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();

    /// <summary>
    /// Re-creates this entity in other with every id translated through map, its own included.
    /// GlobalId and PredefinedType pass unchanged because they are not ids. The new instance
    /// registers itself through the public constructor, which is why the result is discarded.
    /// </summary>
    public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other) 
    {
      var ifcId_0 = IfcId.IfcIdCopy(map);
      var ownerHistory_1 = OwnerHistory.IfcIdCopy(map);
      var name_2 = Name.IfcIdCopy(map);
      var description_3 = Description.IfcIdCopy(map);
      var objectType_4 = ObjectType.IfcIdCopy(map);
      var objectPlacement_5 = ObjectPlacement.IfcIdCopy(map);
      var representation_6 = Representation.IfcIdCopy(map);
      var tag_7 = Tag.IfcIdCopy(map);
      _ = new IfcAirTerminalBox(other, ifcId_0, GlobalId, ownerHistory_1, name_2, description_3, objectType_4, objectPlacement_5, representation_6, tag_7, PredefinedType);
    }

    /// <summary>
    /// Adds GlobalId and OwnerHistory to the SameContent checks. Two entities with different guids
    /// can therefore share content yet differ here.
    /// </summary>
    public override bool SameData(IIfcBase item) => item is not null && item is IfcAirTerminalBox result && GlobalId == result.GlobalId && OwnerHistory == result.OwnerHistory && SameContent(result);

    /// <summary>
    /// Compares the same seven attributes that ComputeContentHash feeds, so entities equal here get
    /// equal content hashes. Adding a field to one method requires adding it to the other.
    /// </summary>
    public override bool SameContent(IIfcBase item) => item is not null && item is IfcAirTerminalBox result && Name == result.Name && Description == result.Description && ObjectType == result.ObjectType && ObjectPlacement == result.ObjectPlacement && Representation == result.Representation && Tag == result.Tag && PredefinedType == result.PredefinedType;

    static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcAirTerminalBoxTypeEnum> predefinedType_9)
    {
      // Fields are fed in attribute order. Reordering these calls changes the resulting hash.
      var result = new Obtevia.Crc32();

      result.Add(name_3);

      result.Add(description_4);

      result.Add(objectType_5);

      result.Add(objectPlacement_6);

      result.Add(representation_7);

      result.Add(tag_8);

      // The presence flag is written first and the enum byte only when a value is present. A Null
      // entry and a present value therefore feed different byte sequences.
      result.Add((byte)(predefinedType_9.Data));
      if (predefinedType_9.Data == DataEntry.Value)
        result.Add((byte)(predefinedType_9.Value));
      return result.Inverse;
    }

    public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo() => System.Linq.Enumerable.Empty<IfcId>();

    /// <summary>
    /// Unlike the content hash, referenced attributes go through AddDeepHash with the database and
    /// addOns, so the result reflects the referenced entities and not only their ids.
    /// </summary>
    public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn) 
    {
      var result = new Obtevia.Crc32();

      result.AddDeepHash(Database, Name, addOns);

      result.AddDeepHash(Database, Description, addOns);

      result.AddDeepHash(Database, ObjectType, addOns);

      result.AddDeepHash(Database, ObjectPlacement, addOns);

      result.AddDeepHash(Database, Representation, addOns);

      result.AddDeepHash(Database, Tag, addOns);

      result.Add((byte)(PredefinedType.Data));
      if (PredefinedType.Data == DataEntry.Value)
        result.Add((byte)(PredefinedType.Value));

      // The add-on list stored under this entity's IfcId is folded in last. When addOns is null or
      // has no entry for this id, null is hashed instead.
      var myAddOns = addOns is not null && addOns.TryGetValue(IfcId, out var list) ? list : null;
      result.Add(Database.DeepHashExpressSet(myAddOns, addOns, true));
      return result.Inverse;
    }

    /// <summary>
    /// Checks fields in the same order as DeepHash and returns false at the first difference. Each
    /// side is resolved in its own database with its own add-on dictionary, so the two entities may
    /// live in different databases.
    /// </summary>
    public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn) 
    {
      if (item is null)
        return false;
      if (item is not IfcAirTerminalBox itemIfcAirTerminalBox)
        return false;

      if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, itemIfcAirTerminalBox.Database, itemIfcAirTerminalBox.Name, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, itemIfcAirTerminalBox.Database, itemIfcAirTerminalBox.Description, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, itemIfcAirTerminalBox.Database, itemIfcAirTerminalBox.ObjectType, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, itemIfcAirTerminalBox.Database, itemIfcAirTerminalBox.ObjectPlacement, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, itemIfcAirTerminalBox.Database, itemIfcAirTerminalBox.Representation, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, itemIfcAirTerminalBox.Database, itemIfcAirTerminalBox.Tag, itemAddOns))
        return false;
      if (PredefinedType != (itemIfcAirTerminalBox.PredefinedType))
        return false;

      // Each entity's add-on list is looked up by its own IfcId in its own dictionary. A missing
      // dictionary or key gives null on that side before the set comparison.
      var myAddOns = thisAddOns is not null && thisAddOns.TryGetValue(IfcId, out var list) ? list : null;
      var otherAddOns = itemAddOns is not null && itemAddOns.TryGetValue(itemIfcAirTerminalBox.IfcId, out var otherList) ? otherList : null;
      return Database.DeepEqualsExpressSet(myAddOns, thisAddOns, itemIfcAirTerminalBox.Database, otherAddOns, itemAddOns, true);
    }
  }
}
