/*
 * Models a generic earthworks element in an IfcDatabase. Instances can be created from code
 * through Spawn or from parsed file fields, written back as an IFCEARTHWORKSELEMENT record, copied
 * into another database, and compared or hashed. The public constructor computes a content hash
 * over Name, Description, ObjectType, ObjectPlacement, Representation and Tag and then registers
 * the object; the protected constructor only stores fields. The class is not sealed, so its
 * equality methods also check ClassId to keep derived instances from matching a plain element, and
 * only SameData looks at GlobalId and OwnerHistory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
  public class IfcEarthworksElement : IfcBuiltElement
  {
    #region Constructor

    public override IfcClassId ClassId() => IfcClassId.IfcEarthworksElement;

    /// <summary>
    /// The content hash has to exist before the base constructor runs, so it is computed in the
    /// chained call; registration happens last, after all fields are set.
    /// </summary>
    public IfcEarthworksElement(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8))
    {
      AddToDatabase();
    }

    /// <summary>
    /// Open to derived classes; it does not call AddToDatabase, so registering the object is left
    /// to the constructor that chains here.
    /// </summary>
    protected IfcEarthworksElement(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
    {
    }

    /// <summary>
    /// Throws if the guid is already present, so Spawn never creates a second entity with the same
    /// guid. Otherwise the id is one above the current maximum, for example 42 when the highest id
    /// is 41.
    /// </summary>
    public static IfcEarthworksElement Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8)
    {
      if (db.GetIfcIdForGuid(globalId_1) is IfcId)
        throw new Exception("IfcEarthworksElement.Spawn : database already contains guid " + globalId_1.IfcGuid);
      return new IfcEarthworksElement(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8);
    }

    /// <summary>
    /// Reads fields 1 to 7 of a parsed record, field 0 being the already-parsed global id, and
    /// takes an absent trailing field as the text "$". Each failure is logged with this entity's
    /// id, replaced by a Null entry and clears success. Parsing continues afterwards, so every bad
    /// field in the record is reported.
    /// </summary>
    public static (bool, IfcBase) TryEarthworksElementFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
    {
      var success = true;
      string input;
      input = 1 < data.Count ? data[1] : "$";
      if (!input.TryFromIfcString(out Entry<IfcId> ownerHistory_2))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcEarthworksElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + input);
        ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      input = 2 < data.Count ? data[2] : "$";
      if (!input.TryFromIfcString(out Entry<IfcId> name_3))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcEarthworksElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + input);
        name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      input = 3 < data.Count ? data[3] : "$";
      if (!input.TryFromIfcString(out Entry<IfcId> description_4))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcEarthworksElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + input);
        description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      input = 4 < data.Count ? data[4] : "$";
      if (!input.TryFromIfcString(out Entry<IfcId> objectType_5))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcEarthworksElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + input);
        objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      input = 5 < data.Count ? data[5] : "$";
      if (!input.TryFromIfcString(out Entry<IfcId> objectPlacement_6))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcEarthworksElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + input);
        objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      input = 6 < data.Count ? data[6] : "$";
      if (!input.TryFromIfcString(out Entry<IfcId> representation_7))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcEarthworksElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + input);
        representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      input = 7 < data.Count ? data[7] : "$";
      if (!input.TryFromIfcString(out Entry<IfcId> tag_8))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcEarthworksElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + input);
        tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      // The entity is built, and therefore registered, even when success is false; the caller gets
      // both the flag and the object with its Null substitutes.
      return (success, new IfcEarthworksElement(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8));
    }
    #endregion

    #region IfcFile_Output
    /// <summary>
    /// Field order matches the indices the parser reads: global id first, then owner history
    /// through tag.
    /// </summary>
    public override string ToString() => this.IfcId.ToIfcString() + "= IFCEARTHWORKSELEMENT(" + /* then attributes */ ((QGuid)GlobalId).ToIfcString() + "," + ((Entry<IfcId>)OwnerHistory).ToIfcString() + "," + ((Entry<IfcId>)Name).SelectToIfcString(Database) + "," + ((Entry<IfcId>)Description).SelectToIfcString(Database) + "," + ((Entry<IfcId>)ObjectType).SelectToIfcString(Database) + "," + ((Entry<IfcId>)ObjectPlacement).ToIfcString() + "," + ((Entry<IfcId>)Representation).ToIfcString() + "," + ((Entry<IfcId>)Tag).SelectToIfcString(Database) + ");";
    #endregion
    #region IApiReference

    /// <summary>
    /// Adds nothing to the base element's ids, since this class declares no attributes of its own.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      foreach (var id in base.ReferencedIfcIds())
        yield return id;
    }
    #endregion
    #region Copy

    /// <summary>
    /// This entity's own id and every reference pass through map, and GlobalId is reused unchanged.
    /// Going through the public constructor both recomputes the hash and registers the copy in
    /// other, so nothing is returned.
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
      new IfcEarthworksElement(other, id, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8);
    }
    #endregion

    public override bool SameData(IIfcBase item)
    {
      if (item is null) return false;
      var tItem = item as IfcEarthworksElement;
      return !(tItem is null) && GlobalId == tItem.GlobalId && OwnerHistory == tItem.OwnerHistory && SameContent(tItem);
    }
    public override bool SameContent(IIfcBase item)
    {
      if (item is null) return false;
      var tItem = item as IfcEarthworksElement;
      // The ClassId check rejects instances of derived classes: they pass the cast, but compare
      // unequal unless they report IfcEarthworksElement as their class.
      return !(tItem is null) && IfcClassId.IfcEarthworksElement == tItem.ClassId() && Name == tItem.Name && Description == tItem.Description && ObjectType == tItem.ObjectType && ObjectPlacement == tItem.ObjectPlacement && Representation == tItem.Representation && Tag == tItem.Tag;
    }

    /// <summary>
    /// Covers only the six content attributes, the same ones SameContent compares, so GlobalId and
    /// OwnerHistory do not affect the hash.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8)
    {
      var hash = new Crc32();
      hash.Add(name_3);
      hash.Add(description_4);
      hash.Add(objectType_5);
      hash.Add(objectPlacement_6);
      hash.Add(representation_7);
      hash.Add(tag_8);
      return hash.Inverse;
    }

    public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

    /// <summary>
    /// Hashes each reference by passing it, with the database and addOns, to AddDeepHash, then
    /// hashes the set of entities attached to this one. With a null addOns or no entry for this id,
    /// a null list is passed on.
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
      var addOnIds = addOns != null && addOns.TryGetValue(IfcId, out var addOnList) ? addOnList : null;
      ret.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnIds, addOns, true));

      return ret.Inverse;
    }

    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item is null) return false;
      var entity = item as IfcEarthworksElement;
      if (entity is null) return false;
      // Uses the same ClassId guard as SameContent, so a derived instance never deep-equals a
      // plain element, even when all its attributes match.
      if (IfcClassId.IfcEarthworksElement != entity.ClassId()) return false;
      if (!Database.DeepEquals(Name, thisAddOns, entity.Database, entity.Name, itemAddOns)) return false;
      if (!Database.DeepEquals(Description, thisAddOns, entity.Database, entity.Description, itemAddOns)) return false;
      if (!Database.DeepEquals(ObjectType, thisAddOns, entity.Database, entity.ObjectType, itemAddOns)) return false;
      if (!Database.DeepEquals(ObjectPlacement, thisAddOns, entity.Database, entity.ObjectPlacement, itemAddOns)) return false;
      if (!Database.DeepEquals(Representation, thisAddOns, entity.Database, entity.Representation, itemAddOns)) return false;
      if (!Database.DeepEquals(Tag, thisAddOns, entity.Database, entity.Tag, itemAddOns)) return false;
      var thisAddOnIds = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisAddOnsOut) ? thisAddOnsOut : null;
      // Attached entities are looked up under each side's own id, because the ids can differ
      // between the two databases.
      var itemAddOnIds = itemAddOns != null && itemAddOns.TryGetValue(entity.IfcId, out var itemAddOnsOut) ? itemAddOnsOut : null;
      return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnIds, thisAddOns, entity.Database, itemAddOnIds, itemAddOns, true);
    }
  }
}
