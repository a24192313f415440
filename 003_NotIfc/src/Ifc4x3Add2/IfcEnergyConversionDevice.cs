/*
 * Models an energy conversion device entity held in an IfcDatabase, with a GlobalId, an owner
 * history and six further id-based entries. Instances come from Spawn, from
 * TryEnergyConversionDeviceFromIfcString when a Part21 line is read, or from AddCopyTo when
 * copying into another database. Each of these paths ends in the public constructor, which
 * computes a CRC content hash of the six non-identity entries and registers the instance with
 * AddToDatabase. ToString writes the attributes back in the same order the parser reads them.
 * SameData, SameContent, DeepHash and DeepEquals give increasingly loose comparisons, and the last
 * two also take add-on maps into account.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2 {
  /// <summary>Energy conversion device entity.</summary>
  public class IfcEnergyConversionDevice : IfcDistributionFlowElement {
    /// <summary>IfcClassId.</summary>
    public override IfcClassId ClassId()
    {
      // SameContent and DeepEquals below compare this constant against the argument's ClassId(),
      // so a subclass that overrides ClassId fails those checks.
      return IfcClassId.IfcEnergyConversionDevice;
    }
    /// <summary>Constructor.</summary>
    public IfcEnergyConversionDevice(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8)
      : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8))
    {
      // EntityAll
      AddToDatabase();
    }
    /// <summary>Constructor.</summary>
    protected IfcEnergyConversionDevice(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, uint contentHash)
      : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
    {
      // EntityAll
    }
    /// <summary>Spawn is the normal way to create new instances. Spawned IfcId will have a higher Id value than any other existing IfcId in the database. GlobalId must be unique.</summary>
    public static IfcEnergyConversionDevice Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8)
    {
      // An existing mapping for the Guid throws before any id is allocated, so Spawn never creates
      // a second instance with the same GlobalId.
      if (db.GetIfcIdForGuid(globalId_1).HasValue)
      {
        throw new Exception("IfcEnergyConversionDevice.Spawn : database already contains guid " + globalId_1.IfcGuid);
      }
      // The new id is one past the current maximum, e.g. a maximum of 41 yields 42. The public
      // constructor registers the instance, so the caller needs no further step.
      return new IfcEnergyConversionDevice(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8);
    }
    // TryFromIfcString
    /// <summary>Returns false only on serious errors.</summary>
    public static (bool parsed, IfcBase lineBase) TryEnergyConversionDeviceFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
    {
      // Stays true only while every attribute parses. Any single failure makes it false, yet an
      // instance is still built and returned with that attribute set to Null.
      var parsed = true;
      // Index 0 is skipped because the GlobalId arrives separately as globalId_1, so OwnerHistory
      // is read from index 1 and the rest follow in declaration order up to Tag at 7.
      var index = 1;
      // A line with too few fields is read as if each missing field were "$", e.g. with data.Count
      // of 4 every attribute from index 4 onward gets "$".
      if (!ImportIO.TryFromIfcString(index < data.Count ? data[index] : "$", out Entry<IfcId> ownerHistory_2))
      {
        parsed = false;
        // The warning repeats the same bounds check, so it quotes exactly the text that failed to
        // parse.
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcEnergyConversionDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + (index < data.Count ? data[index] : "$"));
        // Falls back to a Null entry carrying IfcId.Null so the constructor call at the end can
        // still run.
        ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      // Each attribute advances index by exactly one, so these blocks must stay in the same order
      // as the attributes written by ToString.
      ++index;
      if (!ImportIO.TryFromIfcString(index < data.Count ? data[index] : "$", out Entry<IfcId> name_3))
      {
        parsed = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcEnergyConversionDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + (index < data.Count ? data[index] : "$"));
        name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      ++index;
      if (!ImportIO.TryFromIfcString(index < data.Count ? data[index] : "$", out Entry<IfcId> description_4))
      {
        parsed = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcEnergyConversionDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + (index < data.Count ? data[index] : "$"));
        description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      ++index;
      if (!ImportIO.TryFromIfcString(index < data.Count ? data[index] : "$", out Entry<IfcId> objectType_5))
      {
        parsed = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcEnergyConversionDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + (index < data.Count ? data[index] : "$"));
        objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      ++index;
      if (!ImportIO.TryFromIfcString(index < data.Count ? data[index] : "$", out Entry<IfcId> objectPlacement_6))
      {
        parsed = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcEnergyConversionDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + (index < data.Count ? data[index] : "$"));
        objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      ++index;
      if (!ImportIO.TryFromIfcString(index < data.Count ? data[index] : "$", out Entry<IfcId> representation_7))
      {
        parsed = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcEnergyConversionDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + (index < data.Count ? data[index] : "$"));
        representation_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      ++index;
      if (!ImportIO.TryFromIfcString(index < data.Count ? data[index] : "$", out Entry<IfcId> tag_8))
      {
        parsed = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcEnergyConversionDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + (index < data.Count ? data[index] : "$"));
        tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      // Goes through the public constructor, so the parsed instance is added to the database even
      // when parsed is false.
      return (parsed, new IfcEnergyConversionDevice(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8));
    }
    // ToString
    /// <summary>Returns the Part21 data.</summary>
    public override string ToString()
    {
      // Attribute order mirrors the parser: GlobalId, OwnerHistory, Name, Description, ObjectType,
      // ObjectPlacement, Representation, Tag. Name, Description, ObjectType and Tag are written
      // through SelectToIfcString, which also receives the database.
      return ImportIO.ToIfcString(IfcId) + "= IFCENERGYCONVERSIONDEVICE(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ObjectType, Database) + "," + ImportIO.ToIfcString(ObjectPlacement) + "," + ImportIO.ToIfcString(Representation) + "," + ImportIO.SelectToIfcString(Tag, Database) + ");";
    }
    /// <summary>Returns all linked IfcIds of the instance.</summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      // Adds no references of its own; every linked id comes from the base class.
      return base.ReferencedIfcIds();
    }
    /// <summary>Id of this instance is overwritten by copy constructor of inheriting classes.</summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      // This instance's own IfcId and every id-bearing attribute go through IfcIdCopy with the
      // same map, so references in the copy follow whatever renumbering the map describes.
      var id = IfcId.IfcIdCopy(map);
      var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
      var name_3 = Name.IfcIdCopy(map);
      var description_4 = Description.IfcIdCopy(map);
      var objectType_5 = ObjectType.IfcIdCopy(map);
      var objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
      var representation_7 = Representation.IfcIdCopy(map);
      // The copy is then built with the original GlobalId unchanged. The public constructor adds
      // it to other, and the new object is not returned.
      var tag_8 = Tag.IfcIdCopy(map);
      // Create new.
      new IfcEnergyConversionDevice(other, id, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8);
    }
    /// <summary>Same as object reference and; for example transforming of shape representation then the placement reference may change.</summary>
    public override bool SameData(IIfcBase item)
    {
      // A null argument, or one that is not an IfcEnergyConversionDevice, falls through to false.
      if(item != null)
      {
        var converted = item as global::NotIfc.Ifc4x3Add2.IfcEnergyConversionDevice;
        if(converted != null)
        {
          // The identity fields GlobalId and OwnerHistory must match first; the remaining
          // attributes are then left to SameContent.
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
        var converted = item as global::NotIfc.Ifc4x3Add2.IfcEnergyConversionDevice;
        if(converted != null)
        {
          // The class-id check makes an IfcEngine argument fail here even though the cast
          // succeeds, because its ClassId differs. GlobalId and OwnerHistory are not compared at
          // this point.
          if(IfcClassId.IfcEnergyConversionDevice == converted.ClassId() && Name == converted.Name && Description == converted.Description && ObjectType == converted.ObjectType && ObjectPlacement == converted.ObjectPlacement && Representation == converted.Representation && Tag == converted.Tag)
          {
            return true;
          }
        }
      }
      return false;
    }
    // ComputeContentHash
    private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8)
    {
      // Hashes the same six attributes that SameContent compares, in the same order, and leaves
      // out GlobalId and OwnerHistory. Two instances that differ only in those two fields
      // therefore get the same hash, which is handed to the base constructor.
      var crc = new Obtevia.Crc32();
      crc.Add(name_3);
      crc.Add(description_4);
      crc.Add(objectType_5);
      crc.Add(objectPlacement_6);
      crc.Add(representation_7);
      crc.Add(tag_8);
      return crc.Inverse;
    }
    /// <summary>Addons are items inheriting other items like IfcRelDecomposes etc.</summary>
    public override IEnumerable<IfcId> AddOnTo()
    {
      // Empty sequence: this entity is not an add-on to any other item.
      return Enumerable.Empty<IfcId>();
    }
    // DeepHash
    /// <summary>Hash code for comparing items with different Ids and Guids.</summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      // Unlike ComputeContentHash, each attribute goes through AddDeepHash together with the
      // database and the add-on map instead of being added as a raw entry.
      var crc = new Obtevia.Crc32();
      crc.AddDeepHash(Database, Name, addOns);
      crc.AddDeepHash(Database, Description, addOns);
      crc.AddDeepHash(Database, ObjectType, addOns);
      crc.AddDeepHash(Database, ObjectPlacement, addOns);
      crc.AddDeepHash(Database, Representation, addOns);
      crc.AddDeepHash(Database, Tag, addOns);
      // Add-ons are looked up under this instance's IfcId. If there is no map, or no key for this
      // id, null is passed to DeepHashExpressSet.
      var list = addOns != null && addOns.TryGetValue(IfcId, out var all) ? all : null;
      crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, list, addOns, true));
      return crc.Inverse;
    }
    /// <summary>Is comparison by comparing the values in objects with different Ids and Guids.</summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      // Checks return false at the first mismatch, in this order: null, wrong type, wrong class
      // id, each attribute in declaration order, then add-ons.
      if(item == null)
      {
        return false;
      }
      // is it the same type
      var converted = item as global::NotIfc.Ifc4x3Add2.IfcEnergyConversionDevice;
      if(converted == null)
      {
        return false;
      }
      // Rejects subclass instances such as IfcEngine, which pass the cast but report their own
      // class id.
      if(IfcClassId.IfcEnergyConversionDevice != converted.ClassId())
      {
        return false;
      }
      // Each side resolves its attribute against its own database and add-on map, so the two items
      // may belong to different databases.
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
      // Each side looks up its add-ons under its own IfcId; a missing map or key gives null for
      // that side.
      var thisList = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var this_all) ? this_all : null;
      var itemList = itemAddOns != null && itemAddOns.TryGetValue(converted.IfcId, out var item_all) ? item_all : null;
      return SharedDeepComparison.DeepEqualsExpressSet(Database, thisList, thisAddOns, converted.Database, itemList, itemAddOns, true);
    }
  } // IfcEnergyConversionDevice
} // NotIfc.Ifc4x3Add2
