/*
 * Models an earthworks-cut entity held in an IfcDatabase. Instances can be built from code or from
 * parsed file fields, written back as an IFCEARTHWORKSCUT record, copied into another database,
 * and compared or hashed. Every construction path ends in the public constructor, which computes a
 * content hash over the non-identity attributes and then registers the object with AddToDatabase.
 * Spawn and the parser differ only in where the id comes from: Spawn allocates the next free id,
 * and the parser takes one from the file. SameContent, the content hash, DeepHash and DeepEquals
 * all cover the same seven attributes, and only SameData adds GlobalId and OwnerHistory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
  public sealed class IfcEarthworksCut : IfcFeatureElementSubtraction
  {
    /// <summary>
    /// Holds the enum value together with its presence flag; it is the only attribute added on top
    /// of the base element, and it refers to no other entity.
    /// </summary>
    public readonly Entry<IfcEarthworksCutTypeEnum> PredefinedType;
    #region Constructor

    public override IfcClassId ClassId() => IfcClassId.IfcEarthworksCut;

    /// <summary>
    /// The content hash is computed in the chained call because the base constructor needs it
    /// before this body runs; AddToDatabase runs last, after PredefinedType has been set by the
    /// private constructor.
    /// </summary>
    public IfcEarthworksCut(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcEarthworksCutTypeEnum> predefinedType_9) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
    {
      AddToDatabase();
    }

    /// <summary>
    /// Only stores fields and does not register the object, so callers go through the public
    /// constructor to get the instance added to the database.
    /// </summary>
    private IfcEarthworksCut(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcEarthworksCutTypeEnum> predefinedType_9, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
    {
      PredefinedType = predefinedType_9;
    }

    public static IfcEarthworksCut Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcEarthworksCutTypeEnum> predefinedType_9)
    {
      // A guid may occur only once per database, so a second Spawn with the same guid throws
      // instead of creating a duplicate.
      if (db.GetIfcIdForGuid(globalId_1) is IfcId)
        throw new Exception("IfcEarthworksCut.Spawn : database already contains guid " + globalId_1.IfcGuid);
      // The new id is one above the current maximum; for example, if the highest id is 57, the new
      // entity gets 58.
      return new IfcEarthworksCut(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
    }

    /// <summary>
    /// Reads fields 1 to 8 of a record; field 0 is not read here because the global id arrives
    /// already parsed. An absent trailing field is treated as the text "$". A field that fails to
    /// parse is logged, replaced by a Null entry and marked in the returned bool, and parsing goes
    /// on, so the entity is still built and registered even when success is false.
    /// </summary>
    public static (bool, IfcBase) TryEarthworksCutFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
    {
      var success = true;
      string input;
      input = 1 < data.Count ? data[1] : "$";
      if (!input.TryFromIfcString(out Entry<IfcId> ownerHistory_2))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcEarthworksCut " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + input);
        ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      input = 2 < data.Count ? data[2] : "$";
      if (!input.TryFromIfcString(out Entry<IfcId> name_3))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcEarthworksCut " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + input);
        name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      input = 3 < data.Count ? data[3] : "$";
      if (!input.TryFromIfcString(out Entry<IfcId> description_4))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcEarthworksCut " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + input);
        description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      input = 4 < data.Count ? data[4] : "$";
      if (!input.TryFromIfcString(out Entry<IfcId> objectType_5))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcEarthworksCut " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + input);
        objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      input = 5 < data.Count ? data[5] : "$";
      if (!input.TryFromIfcString(out Entry<IfcId> objectPlacement_6))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcEarthworksCut " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + input);
        objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      input = 6 < data.Count ? data[6] : "$";
      if (!input.TryFromIfcString(out Entry<IfcId> representation_7))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcEarthworksCut " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + input);
        representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      input = 7 < data.Count ? data[7] : "$";
      if (!input.TryFromIfcString(out Entry<IfcId> tag_8))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcEarthworksCut " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + input);
        tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      input = 8 < data.Count ? data[8] : "$";
      // The enum fallback uses the NULL member, so a failed type gives a Null entry in the same
      // way as the reference fields.
      if (!input.TryFromIfcString(out Entry<IfcEarthworksCutTypeEnum> predefinedType_9))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcEarthworksCut " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcEarthworksCutTypeEnum> from " + input);
        predefinedType_9 = new Entry<IfcEarthworksCutTypeEnum>(DataEntry.Null, IfcEarthworksCutTypeEnum.NULL);
      }

      return (success, new IfcEarthworksCut(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
    }
    #endregion

    #region IfcFile_Output
    /// <summary>
    /// Writes attributes in the order of the parser's field indices 0 to 8. Name, Description,
    /// ObjectType and Tag are rendered with SelectToIfcString and the database, and the other
    /// references with plain ToIfcString.
    /// </summary>
    public override string ToString() => this.IfcId.ToIfcString() + "= IFCEARTHWORKSCUT(" + /* then attributes */ ((QGuid)GlobalId).ToIfcString() + "," + ((Entry<IfcId>)OwnerHistory).ToIfcString() + "," + ((Entry<IfcId>)Name).SelectToIfcString(Database) + "," + ((Entry<IfcId>)Description).SelectToIfcString(Database) + "," + ((Entry<IfcId>)ObjectType).SelectToIfcString(Database) + "," + ((Entry<IfcId>)ObjectPlacement).ToIfcString() + "," + ((Entry<IfcId>)Representation).ToIfcString() + "," + ((Entry<IfcId>)Tag).SelectToIfcString(Database) + "," + ((Entry<IfcEarthworksCutTypeEnum>)PredefinedType).ToIfcString() + ");";
    #endregion
    #region IApiReference

    /// <summary>
    /// PredefinedType is an enum and holds no id, so the referenced ids are exactly those of the
    /// base element.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      foreach (var id in base.ReferencedIfcIds())
        yield return id;
    }
    #endregion
    #region Copy

    /// <summary>
    /// This entity's own id and every reference are translated through map, while GlobalId is kept
    /// unchanged and PredefinedType is copied as is. The copy is created through the public
    /// constructor, which recomputes the content hash and registers it in other, so nothing is
    /// returned.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      var id = IfcId.IfcIdCopy(map);
      var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
      var name_3 = Name.IfcIdCopy(map);
      var description_4 = Description.IfcIdCopy(map);
      var objectType_5 = ObjectType.IfcIdCopy(map);
      var objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
      var representation_7 = Representation.IfcIdCopy(map);
      var tag_8 = Tag.IfcIdCopy(map);
      var predefinedType_9 = PredefinedType;
      new IfcEarthworksCut(other, id, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
    }
    #endregion

    public override bool SameData(IIfcBase item)
    {
      if (item is null) return false;
      var tItem = item as IfcEarthworksCut;
      // Adds the identity attributes GlobalId and OwnerHistory on top of SameContent; if the cast
      // to this class fails, the result is false.
      return !(tItem is null) && GlobalId == tItem.GlobalId && OwnerHistory == tItem.OwnerHistory && SameContent(tItem);
    }
    public override bool SameContent(IIfcBase item)
    {
      if (item is null) return false;
      var tItem = item as IfcEarthworksCut;
      // Compares the same seven attributes that ComputeContentHash feeds into the hash.
      return !(tItem is null) && Name == tItem.Name && Description == tItem.Description && ObjectType == tItem.ObjectType && ObjectPlacement == tItem.ObjectPlacement && Representation == tItem.Representation && Tag == tItem.Tag && PredefinedType == tItem.PredefinedType;
    }

    private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcEarthworksCutTypeEnum> predefinedType_9)
    {
      var hash = new Crc32();
      hash.Add(name_3);
      hash.Add(description_4);
      hash.Add(objectType_5);
      hash.Add(objectPlacement_6);
      hash.Add(representation_7);
      hash.Add(tag_8);
      // The flag byte is always hashed, but the enum value only when it is present. So a Null
      // entry hashes the same whatever placeholder it carries: (Null, NULL) and (Null, any other
      // member) give one hash.
      hash.Add((byte)predefinedType_9.Data);
      if (predefinedType_9.Data == DataEntry.Value)
        hash.Add((byte)predefinedType_9.Value);
      return hash.Inverse;
    }

    public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

    /// <summary>
    /// Passes each reference, with the database and addOns, to AddDeepHash instead of hashing the
    /// raw entry. It then hashes PredefinedType the same way ComputeContentHash does, and finally
    /// the set of entities attached to this one.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      var ret = new Crc32();
      ret.AddDeepHash(Database, Name, addOns);
      ret.AddDeepHash(Database, Description, addOns);
      ret.AddDeepHash(Database, ObjectType, addOns);
      ret.AddDeepHash(Database, ObjectPlacement, addOns);
      ret.AddDeepHash(Database, Representation, addOns);
      ret.AddDeepHash(Database, Tag, addOns);
      ret.Add((byte)PredefinedType.Data);
      if (PredefinedType.Data == DataEntry.Value)
        ret.Add((byte)PredefinedType.Value);
      // Attached entities are looked up under this entity's own IfcId; with no map, or no entry
      // for the id, DeepHashExpressSet receives a null list.
      var addOnIds = addOns != null && addOns.TryGetValue(IfcId, out var addOnList) ? addOnList : null;
      ret.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnIds, addOns, true));

      return ret.Inverse;
    }

    /// <summary>
    /// Compares across two databases, resolving each reference against its own side, and returns
    /// false at the first mismatch, in the same attribute order as DeepHash.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item is null) return false;
      var entity = item as IfcEarthworksCut;
      if (entity is null) return false;
      if (!Database.DeepEquals(Name, thisAddOns, entity.Database, entity.Name, itemAddOns)) return false;
      if (!Database.DeepEquals(Description, thisAddOns, entity.Database, entity.Description, itemAddOns)) return false;
      if (!Database.DeepEquals(ObjectType, thisAddOns, entity.Database, entity.ObjectType, itemAddOns)) return false;
      if (!Database.DeepEquals(ObjectPlacement, thisAddOns, entity.Database, entity.ObjectPlacement, itemAddOns)) return false;
      if (!Database.DeepEquals(Representation, thisAddOns, entity.Database, entity.Representation, itemAddOns)) return false;
      if (!Database.DeepEquals(Tag, thisAddOns, entity.Database, entity.Tag, itemAddOns)) return false;
      if (PredefinedType != entity.PredefinedType) return false;
      // Each side's attached entities are looked up under that side's own id, since the two ids
      // can differ between databases.
      var thisAddOnIds = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisAddOnsOut) ? thisAddOnsOut : null;
      var itemAddOnIds = itemAddOns != null && itemAddOns.TryGetValue(entity.IfcId, out var itemAddOnsOut) ? itemAddOnsOut : null;
      return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnIds, thisAddOns, entity.Database, itemAddOnIds, itemAddOns, true);
    }
  }
}
