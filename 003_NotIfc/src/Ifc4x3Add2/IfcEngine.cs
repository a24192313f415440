/*
 * Models an engine entity: the energy conversion device attributes plus one enumerated
 * PredefinedType, which each operation here handles after the inherited attributes. The public
 * constructor chains to the private one, which assigns PredefinedType after the base constructors
 * run. Only then does the public constructor call AddToDatabase, so the engine is registered with
 * every field set and a content hash that already covers PredefinedType. Spawn,
 * TryEngineFromIfcString and AddCopyTo all end in that public constructor. Because the class is
 * sealed, a successful cast alone shows that two engines are being compared.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2 {
  /// <summary>Features
  /// ・Spawn
  /// ・TryFromIfcString
  /// ・ToString
  /// ・ReferencedIfcIds
  /// ・SameData
  /// ・SameContent
  /// ・AddOnTo
  /// ・DeepHash
  /// ・DeepEquals
  /// </summary>
  public sealed class IfcEngine : IfcEnergyConversionDevice {
    /// <summary>Data Values</summary>
    public readonly Entry<IfcEngineTypeEnum> PredefinedType;
    /// <summary>Returns the IfcClassId of the instance.</summary>
    public override IfcClassId ClassId()
    {
      // Differs from the device's class id, so IfcEnergyConversionDevice.SameContent and
      // DeepEquals reject an engine passed to a plain device.
      return IfcClassId.IfcEngine;
    }
    /// <summary>Constructor.</summary>
    public IfcEngine(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcEngineTypeEnum> predefinedType_9)
      : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
    {
      // EntityAll
      AddToDatabase();
    }
    /// <summary>
    /// Calls the protected base constructor rather than the public one, so nothing registers during
    /// chaining. The public overload calls AddToDatabase only after PredefinedType is assigned
    /// here.
    /// </summary>
    private IfcEngine(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcEngineTypeEnum> predefinedType_9, uint contentHash)
      : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
    {
      // EntityAll
      PredefinedType = predefinedType_9;
    }
    /// <summary>Spawn is the normal way to create new instances. Spawned IfcId will have a higher Id value than any other existing IfcId in the database. GlobalId must be unique.</summary>
    public static IfcEngine Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcEngineTypeEnum> predefinedType_9)
    {
      // Same Guid uniqueness rule as the device's Spawn: an existing mapping throws before any id
      // is allocated.
      if (db.GetIfcIdForGuid(globalId_1).HasValue)
      {
        throw new Exception("IfcEngine.Spawn : database already contains guid " + globalId_1.IfcGuid);
      }
      // The id is the current maximum plus one, e.g. 41 yields 42, and the public constructor
      // registers the engine.
      return new IfcEngine(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
    }
    // TryFromIfcString
    /// <summary>Returns false only on serious errors.</summary>
    public static (bool parsed, IfcBase lineBase) TryEngineFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
    {
      // Any failed attribute clears this flag, but the engine is still constructed and returned.
      var parsed = true;
      // Attributes start at index 1 because the GlobalId is supplied separately; PredefinedType is
      // read last, from index 8.
      var index = 1;
      // Short lines are padded with "$", e.g. with data.Count of 8 only PredefinedType is read
      // from "$".
      if (!ImportIO.TryFromIfcString(index < data.Count ? data[index] : "$", out Entry<IfcId> ownerHistory_2))
      {
        parsed = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcEngine " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + (index < data.Count ? data[index] : "$"));
        ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      ++index;
      if (!ImportIO.TryFromIfcString(index < data.Count ? data[index] : "$", out Entry<IfcId> name_3))
      {
        parsed = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcEngine " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + (index < data.Count ? data[index] : "$"));
        name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      ++index;
      if (!ImportIO.TryFromIfcString(index < data.Count ? data[index] : "$", out Entry<IfcId> description_4))
      {
        parsed = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcEngine " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + (index < data.Count ? data[index] : "$"));
        description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      ++index;
      if (!ImportIO.TryFromIfcString(index < data.Count ? data[index] : "$", out Entry<IfcId> objectType_5))
      {
        parsed = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcEngine " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + (index < data.Count ? data[index] : "$"));
        objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      ++index;
      if (!ImportIO.TryFromIfcString(index < data.Count ? data[index] : "$", out Entry<IfcId> objectPlacement_6))
      {
        parsed = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcEngine " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + (index < data.Count ? data[index] : "$"));
        objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      ++index;
      if (!ImportIO.TryFromIfcString(index < data.Count ? data[index] : "$", out Entry<IfcId> representation_7))
      {
        parsed = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcEngine " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + (index < data.Count ? data[index] : "$"));
        representation_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      ++index;
      if (!ImportIO.TryFromIfcString(index < data.Count ? data[index] : "$", out Entry<IfcId> tag_8))
      {
        parsed = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcEngine " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + (index < data.Count ? data[index] : "$"));
        tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      // Index is now 8, the last attribute.
      ++index;
      // Only this attribute is parsed as an enum entry rather than an IfcId entry, and its warning
      // names the enum type.
      if (!ImportIO.TryFromIfcString(index < data.Count ? data[index] : "$", out Entry<IfcEngineTypeEnum> predefinedType_9))
      {
        parsed = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcEngine " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcEngineTypeEnum> from " + (index < data.Count ? data[index] : "$"));
        // The fallback is a Null entry carrying IfcEngineTypeEnum.NULL instead of IfcId.Null.
        predefinedType_9 = new Entry<IfcEngineTypeEnum>(DataEntry.Null, IfcEngineTypeEnum.NULL);
      }
      // Goes through the public constructor, so even a partly failed parse adds the engine to the
      // database.
      return (parsed, new IfcEngine(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
    }
    // ToString
    /// <summary>Returns the Part21 data.</summary>
    public override string ToString()
    {
      // Same output as the device except for the IFCENGINE keyword and PredefinedType appended
      // last, matching parse index 8.
      return ImportIO.ToIfcString(IfcId) + "= IFCENGINE(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ObjectType, Database) + "," + ImportIO.ToIfcString(ObjectPlacement) + "," + ImportIO.ToIfcString(Representation) + "," + ImportIO.SelectToIfcString(Tag, Database) + "," + ImportIO.ToIfcString(PredefinedType) + ");";
    }
    /// <summary>Returns all linked IfcIds of the instance.</summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      // PredefinedType is an enum entry, not a reference, so no ids are added here.
      return base.ReferencedIfcIds();
    }
    /// <summary>Id of this instance is overwritten by copy constructor of inheriting classes.</summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      // Only the id-bearing attributes go through map; PredefinedType holds no id and is passed to
      // the copy as it is.
      var id = IfcId.IfcIdCopy(map);
      var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
      var name_3 = Name.IfcIdCopy(map);
      var description_4 = Description.IfcIdCopy(map);
      var objectType_5 = ObjectType.IfcIdCopy(map);
      var objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
      var representation_7 = Representation.IfcIdCopy(map);
      // The copy keeps the original GlobalId and is registered in other by the public constructor;
      // nothing is returned.
      var tag_8 = Tag.IfcIdCopy(map);
      // Create new.
      new IfcEngine(other, id, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType);
    }
    /// <summary>Same as object reference and; for example transforming of shape representation then the placement reference may change.</summary>
    public override bool SameData(IIfcBase item)
    {
      // A null argument or a non-engine argument yields false.
      if(item != null)
      {
        var converted = item as global::NotIfc.Ifc4x3Add2.IfcEngine;
        if(converted != null)
        {
          // GlobalId and OwnerHistory must match before the content is compared.
          if(GlobalId == converted.GlobalId && OwnerHistory == converted.OwnerHistory)
          {
            return SameContent(converted);
          }
        }
      }
      return false;
    }
    // SameContent
    /// <summary>Same as object reference and same serialized value.</summary>
    public override bool SameContent(IIfcBase item)
    {
      if(item != null)
      {
        var converted = item as global::NotIfc.Ifc4x3Add2.IfcEngine;
        if(converted != null)
        {
          // No class-id check is needed because IfcEngine is sealed, so the cast alone proves the
          // type. PredefinedType is compared along with the six inherited attributes.
          if(Name == converted.Name && Description == converted.Description && ObjectType == converted.ObjectType && ObjectPlacement == converted.ObjectPlacement && Representation == converted.Representation && Tag == converted.Tag && PredefinedType == converted.PredefinedType)
          {
            return true;
          }
        }
      }
      return false;
    }
    // ComputeContentHash
    private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcEngineTypeEnum> predefinedType_9)
    {
      // Covers the same attributes as SameContent, excluding GlobalId and OwnerHistory.
      var crc = new Obtevia.Crc32();
      crc.Add(name_3);
      crc.Add(description_4);
      crc.Add(objectType_5);
      crc.Add(objectPlacement_6);
      crc.Add(representation_7);
      crc.Add(tag_8);
      // The entry's Data kind is hashed first, and the enum value only when Data is Value. A Null
      // entry therefore contributes one byte and a set value two.
      crc.Add((byte)predefinedType_9.Data);
      if(predefinedType_9.Data == DataEntry.Value) crc.Add((byte)predefinedType_9.Value);
      return crc.Inverse;
    }
    /// <summary>Addons are items inheriting other items like IfcRelDecomposes etc.</summary>
    public override IEnumerable<IfcId> AddOnTo()
    {
      // Not an add-on to any other item.
      return Enumerable.Empty<IfcId>();
    }
    // DeepHash
    /// <summary>Hash code for comparing items with different Ids and Guids.</summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      var crc = new Obtevia.Crc32();
      crc.AddDeepHash(Database, Name, addOns);
      crc.AddDeepHash(Database, Description, addOns);
      crc.AddDeepHash(Database, ObjectType, addOns);
      crc.AddDeepHash(Database, ObjectPlacement, addOns);
      crc.AddDeepHash(Database, Representation, addOns);
      crc.AddDeepHash(Database, Tag, addOns);
      // PredefinedType is hashed the same way as in ComputeContentHash, with no AddDeepHash call.
      crc.Add((byte)PredefinedType.Data);
      if(PredefinedType.Data == DataEntry.Value) crc.Add((byte)PredefinedType.Value);
      // Add-ons are keyed by this IfcId; a missing map or key passes null.
      var list = addOns != null && addOns.TryGetValue(IfcId, out var all) ? all : null;
      crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, list, addOns, true));
      return crc.Inverse;
    }
    /// <summary>Is comparison by comparing the values in objects with different Ids and Guids.</summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      // Returns false at the first mismatch, in the same order as the device version, with
      // PredefinedType checked after Tag and no class-id step.
      if(item == null)
      {
        return false;
      }
      // is it the same type
      var converted = item as global::NotIfc.Ifc4x3Add2.IfcEngine;
      // The type is sealed, so no class-id comparison follows the cast.
      if(converted == null)
      {
        return false;
      }
      // Each attribute is resolved in its own side's database and add-on map.
      if(!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, converted.Database, converted.Name, itemAddOns))
      {
        return false;
      }
      if(!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, converted.Database, converted.Description, itemAddOns))
      {
        return false;
      }
      if(!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, converted.Database, converted.ObjectType, itemAddOns))
      {
        return false;
      }
      if(!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, converted.Database, converted.ObjectPlacement, itemAddOns))
      {
        return false;
      }
      if(!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, converted.Database, converted.Representation, itemAddOns))
      {
        return false;
      }
      if(!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, converted.Database, converted.Tag, itemAddOns))
      {
        return false;
      }
      // Compared directly with != rather than through ImportDeepComparison.
      if(PredefinedType != converted.PredefinedType)
      {
        return false;
      }
      // Each side's add-ons come from its own map under its own IfcId, or null when missing.
      var thisList = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var this_all) ? this_all : null;
      var itemList = itemAddOns != null && itemAddOns.TryGetValue(converted.IfcId, out var item_all) ? item_all : null;
      return SharedDeepComparison.DeepEqualsExpressSet(Database, thisList, thisAddOns, converted.Database, itemList, itemAddOns, true);
    }
  } // IfcEngine
} // NotIfc.Ifc4x3Add2
