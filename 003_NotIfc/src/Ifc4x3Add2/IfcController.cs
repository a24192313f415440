/*
 * Represents a controller element, meaning the inherited object, placement and tag attributes plus
 * a predefined type enum, with parsing from a list of attribute strings, writing back, copying
 * into another database and comparison. A controller is identified by its global id, so Spawn
 * refuses a GUID already in the database instead of reusing an equal object. The content hash,
 * SameContent, DeepHash and DeepEquals all cover the same seven attributes from Name to
 * PredefinedType and leave out GlobalId and OwnerHistory; SameData checks those two first and then
 * delegates to SameContent.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
  public sealed class IfcController : IfcDistributionControlElement
  {
    public readonly Entry<Ifc4x3Add2.IfcControllerTypeEnum> PredefinedType;
    /// <summary>
    /// Hashes only the seven content attributes before chaining, then registers the object with its
    /// database.
    /// </summary>
    public IfcController(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<Ifc4x3Add2.IfcControllerTypeEnum> predefinedType_9) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
    {
      AddToDatabase();
    }

    /// <summary>
    /// Stores PredefinedType only; every other attribute goes to the base chain together with the
    /// hash.
    /// </summary>
    private IfcController(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<Ifc4x3Add2.IfcControllerTypeEnum> predefinedType_9, UInt32 contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
    {
      PredefinedType = predefinedType_9;
    }

    public static IfcController Spawn(Ifc4x3Add2.IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<Ifc4x3Add2.IfcControllerTypeEnum> predefinedType_9)
    {
      // A GUID that already maps to an id makes Spawn throw, so callers must supply a fresh GUID
      // for each controller.
      if (db.GetIfcIdForGuid(globalId_1).HasValue)
      {
        throw new Exception($"{nameof(IfcController)}.{nameof(Spawn)} : database already contains guid {globalId_1.IfcGuid}");
      }
      // The new id is one past the current maximum, e.g. 101 when the highest id is 100; the
      // public constructor registers the object.
      return new IfcController(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
    }

    public static (Boolean, IfcBase) TryControllerFromIfcString(Ifc4x3Add2.IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
    {
      string ifcString;
      var success = true;
      // Reading starts at index 1 because the global id arrives as its own argument and data[0] is
      // not read here; each missing position defaults to the unset token "$".
      ifcString = (1 < data.Count) ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(ifcString, out Entry<IfcId> ownerHistory_2))
      {
        // On a parse failure the attribute is logged as an error and replaced by a null entry, and
        // the remaining attributes are still parsed.
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"{nameof(IfcController)} {id.ToIfcString()} : Cannot parse Entry<IfcId> from {ifcString}");
        ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      ifcString = (2 < data.Count) ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(ifcString, out Entry<IfcId> name_3))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"{nameof(IfcController)} {id.ToIfcString()} : Cannot parse Entry<IfcId> from {ifcString}");
        name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      ifcString = (3 < data.Count) ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(ifcString, out Entry<IfcId> description_4))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"{nameof(IfcController)} {id.ToIfcString()} : Cannot parse Entry<IfcId> from {ifcString}");
        description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      ifcString = (4 < data.Count) ? data[4] : "$";
      if (!ImportIO.TryFromIfcString(ifcString, out Entry<IfcId> objectType_5))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"{nameof(IfcController)} {id.ToIfcString()} : Cannot parse Entry<IfcId> from {ifcString}");
        objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      ifcString = (5 < data.Count) ? data[5] : "$";
      if (!ImportIO.TryFromIfcString(ifcString, out Entry<IfcId> objectPlacement_6))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"{nameof(IfcController)} {id.ToIfcString()} : Cannot parse Entry<IfcId> from {ifcString}");
        objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      ifcString = (6 < data.Count) ? data[6] : "$";
      if (!ImportIO.TryFromIfcString(ifcString, out Entry<IfcId> representation_7))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"{nameof(IfcController)} {id.ToIfcString()} : Cannot parse Entry<IfcId> from {ifcString}");
        representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      ifcString = (7 < data.Count) ? data[7] : "$";
      if (!ImportIO.TryFromIfcString(ifcString, out Entry<IfcId> tag_8))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"{nameof(IfcController)} {id.ToIfcString()} : Cannot parse Entry<IfcId> from {ifcString}");
        tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      // The predefined type is read from index 8; a failed parse yields the enum's NULL member
      // with a Null Data tag.
      ifcString = (8 < data.Count) ? data[8] : "$";
      if (!ImportIO.TryFromIfcString(ifcString, out Entry<Ifc4x3Add2.IfcControllerTypeEnum> predefinedType_9))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"{nameof(IfcController)} {id.ToIfcString()} : Cannot parse Entry<Ifc4x3Add2.IfcControllerTypeEnum> from {ifcString}");
        predefinedType_9 = new Entry<Ifc4x3Add2.IfcControllerTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcControllerTypeEnum.NULL);
      }
      // The object is built and registered even if an attribute failed; success reports whether
      // all eight strings parsed, e.g. one bad tag string gives false with Tag left null.
      return (success, new IfcController(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
    }

    public override string ToString()
    {
      // Attributes are written in declaration order; the label-like ones go through
      // SelectToIfcString with the database, while plain references and the enum use ToIfcString.
      return $"{this.IfcId.ToIfcString()}= IFCCONTROLLER({GlobalId.ToIfcString()},{OwnerHistory.ToIfcString()},{ImportIO.SelectToIfcString(Name, Database)},{ImportIO.SelectToIfcString(Description, Database)},{ImportIO.SelectToIfcString(ObjectType, Database)},{ObjectPlacement.ToIfcString()},{Representation.ToIfcString()},{ImportIO.SelectToIfcString(Tag, Database)},{PredefinedType.ToIfcString()});";
    }

    public override IfcClassId ClassId()
    {
      return IfcClassId.IfcController;
    }

    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      // PredefinedType is an enum and holds no id, so the base references are the complete set.
      return base.ReferencedIfcIds();
    }

    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      // Reference attributes are remapped through map, while GlobalId and PredefinedType carry
      // over unchanged, so the copy keeps its GUID in other.
      var IfcIdCopy = IfcId.IfcIdCopy(map);
      var OwnerHistoryCopy = OwnerHistory.IfcIdCopy(map);
      var NameCopy = Name.IfcIdCopy(map);
      var DescriptionCopy = Description.IfcIdCopy(map);
      var ObjectTypeCopy = ObjectType.IfcIdCopy(map);
      var ObjectPlacementCopy = ObjectPlacement.IfcIdCopy(map);
      var RepresentationCopy = Representation.IfcIdCopy(map);
      var TagCopy = Tag.IfcIdCopy(map);
      var newObject = new IfcController(other, IfcIdCopy, GlobalId, OwnerHistoryCopy, NameCopy, DescriptionCopy, ObjectTypeCopy, ObjectPlacementCopy, RepresentationCopy, TagCopy, PredefinedType);
    }

    /// <summary>
    /// Requires equal GlobalId and OwnerHistory before comparing content, so two controllers with
    /// identical content but different GUIDs are not the same data.
    /// </summary>
    public override Boolean SameData(IIfcBase item)
    {
      if (item != null)
      {
        var item2 = item as IfcController;
        if (item2 is not null)
        {
          if (this.GlobalId == item2.GlobalId)
          {
            if (this.OwnerHistory == item2.OwnerHistory)
            {
              return SameContent(item2);
            }
          }
        }
      }
      return false;
    }

    /// <summary>
    /// Compares the seven content attributes with == and falls through to false at the first
    /// mismatch; a null or non-controller item also gives false.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
      if (item != null)
      {
        var item2 = item as IfcController;
        if (item2 is not null)
        {
          if (this.Name == item2.Name)
          {
            if (this.Description == item2.Description)
            {
              if (this.ObjectType == item2.ObjectType)
              {
                if (this.ObjectPlacement == item2.ObjectPlacement)
                {
                  if (this.Representation == item2.Representation)
                  {
                    if (this.Tag == item2.Tag)
                    {
                      if (this.PredefinedType == item2.PredefinedType)
                      {
                        return true;
                      }
                    }
                  }
                }
              }
            }
          }
        }
      }
      return false;
    }

    /// <summary>
    /// Adds the seven content attributes to a CRC-32 in declaration order; the enum contributes its
    /// Data tag byte and, only when it holds a value, its value byte. Leaving out GlobalId and
    /// OwnerHistory keeps the hash in line with SameContent.
    /// </summary>
    private static UInt32 ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<Ifc4x3Add2.IfcControllerTypeEnum> predefinedType_9)
    {
      var crc = new Obtevia.Crc32();
      ImportIO.Add(crc, name_3);
      ImportIO.Add(crc, description_4);
      ImportIO.Add(crc, objectType_5);
      ImportIO.Add(crc, objectPlacement_6);
      ImportIO.Add(crc, representation_7);
      ImportIO.Add(crc, tag_8);
      crc.Add((byte)(predefinedType_9.Data));
      if (predefinedType_9.Data == DataEntry.Value)
      {
        crc.Add((byte)(predefinedType_9.Value));
      }
      return crc.Inverse;
    }

    public override IEnumerable<IfcId> AddOnTo()
    {
      return Enumerable.Empty<IfcId>();
    }

    /// <summary>
    /// Mirrors the content hash but lets ImportDeepComparison hash each reference through the
    /// database, then adds the hash of the add-on list stored under this id, or of null when there
    /// is none.
    /// </summary>
    public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      var crc = new Obtevia.Crc32();
      ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, ObjectType, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, ObjectPlacement, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, Representation, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, Tag, addOns);
      crc.Add((byte)(PredefinedType.Data));
      if (PredefinedType.Data == DataEntry.Value)
      {
        crc.Add((byte)(PredefinedType.Value));
      }
      var addOns5 = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> item)) ? item : null;
      crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOns5, addOns, true));
      return crc.Inverse;
    }

    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null)
      {
        return false;
      }
      var item2 = item as IfcController;
      if (item2 is null)
      {
        return false;
      }
      // Attributes are checked in the same order DeepHash adds them and the method returns false
      // at the first difference; references on each side resolve through that side's own database.
      if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, item2.Database, item2.Name, itemAddOns))
      {
        return false;
      }
      if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, item2.Database, item2.Description, itemAddOns))
      {
        return false;
      }
      if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, item2.Database, item2.ObjectType, itemAddOns))
      {
        return false;
      }
      if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, item2.Database, item2.ObjectPlacement, itemAddOns))
      {
        return false;
      }
      if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, item2.Database, item2.Representation, itemAddOns))
      {
        return false;
      }
      if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, item2.Database, item2.Tag, itemAddOns))
      {
        return false;
      }
      // PredefinedType is compared directly as an enum entry.
      if (PredefinedType != item2.PredefinedType)
      {
        return false;
      }
      // Each side's add-on list comes from its own map under its own id, so objects with different
      // ids can still match when their add-on sets are deep-equal.
      var addOns5 = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> item3)) ? item3 : null;
      var addOns6 = (itemAddOns != null && itemAddOns.TryGetValue(item2.IfcId, out List<IfcId> item4)) ? item4 : null;
      return SharedDeepComparison.DeepEqualsExpressSet(Database, addOns5, thisAddOns, item2.Database, addOns6, itemAddOns, true);
    }
  }
}
