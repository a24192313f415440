/*
 * Holds one chamfer edge feature entity, with its Width and Height, and ties it to an IfcDatabase.
 * Entities come from parsed attribute strings, from Spawn, or from copying into another database,
 * and ToString writes each back as one IFCCHAMFEREDGEFEATURE line. Every public construction
 * computes a content hash over all attributes except GlobalId and OwnerHistory before the base
 * constructor runs, then registers the entity with AddToDatabase. SameContent compares those same
 * attributes, so the hash and that equality check have to list the same fields. DeepHash and
 * DeepEquals go further: they follow referenced ids and add-on lists into the databases, checking
 * the fields in one shared order.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace NotIfc.Ifc2x3
{
  /// <summary>
  /// Only Width and Height are stored here; every other attribute is handed through the base
  /// constructor to IfcEdgeFeature.
  /// </summary>
  public sealed class IfcChamferEdgeFeature : IfcEdgeFeature
  {
    /// <summary>
    /// Stored as given, with no range check; when parsing fails the entry is Null and holds 0.
    /// </summary>
    public readonly Entry<double> Width;
    public readonly Entry<double> Height;

    public override IfcClassId ClassId() { return IfcClassId.IfcChamferEdgeFeature; }

    /// <summary>
    /// Every public construction path runs through here. The hash is computed from the arguments
    /// before chaining, so the private constructor can pass it to the base, and AddToDatabase runs
    /// only after every field, Width and Height included, is set.
    /// </summary>
    public IfcChamferEdgeFeature(
      IfcDatabase database,
      IfcId id,
      Obtevia.QGuid globalId_1,
      Entry<IfcId> ownerHistory_2,
      Entry<IfcId> name_3,
      Entry<IfcId> description_4,
      Entry<IfcId> objectType_5,
      Entry<IfcId> objectPlacement_6,
      Entry<IfcId> representation_7,
      Entry<IfcId> tag_8,
      Entry<double> featureLength_9,
      Entry<double> width_10,
      Entry<double> height_11) :
      this(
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
        featureLength_9,
        width_10,
        height_11,
        ComputeContentHash(
          name_3,
          description_4,
          objectType_5,
          objectPlacement_6,
          representation_7,
          tag_8,
          featureLength_9,
          width_10,
          height_11))
    { AddToDatabase(); }

    /// <summary>
    /// Private so that no caller can supply a content hash that disagrees with the attributes;
    /// GlobalId and OwnerHistory go to the base but are left out of that hash.
    /// </summary>
    private IfcChamferEdgeFeature(
      IfcDatabase database,
      IfcId id,
      Obtevia.QGuid globalId_1,
      Entry<IfcId> ownerHistory_2,
      Entry<IfcId> name_3,
      Entry<IfcId> description_4,
      Entry<IfcId> objectType_5,
      Entry<IfcId> objectPlacement_6,
      Entry<IfcId> representation_7,
      Entry<IfcId> tag_8,
      Entry<double> featureLength_9,
      Entry<double> width_10,
      Entry<double> height_11,
      uint contentHash) :
      base(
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
        featureLength_9,
        contentHash)
    {
      // These two must be set here, before the public constructor's AddToDatabase call, because
      // the hash passed to the base already covers them.
      Width = width_10;
      Height = height_11;
    }

    /// <summary>
    /// Creates and registers a new entity under a fresh id one above the database's current
    /// maximum, for example 42 when MaxIfcId returns 41.
    /// </summary>
    public static IfcChamferEdgeFeature Spawn(
      IfcDatabase db,
      Obtevia.QGuid globalId_1,
      Entry<IfcId> ownerHistory_2,
      Entry<IfcId> name_3,
      Entry<IfcId> description_4,
      Entry<IfcId> objectType_5,
      Entry<IfcId> objectPlacement_6,
      Entry<IfcId> representation_7,
      Entry<IfcId> tag_8,
      Entry<double> featureLength_9,
      Entry<double> width_10,
      Entry<double> height_11)
    {
      // A GUID may appear only once per database; a repeat throws before any id is taken or any
      // entity is built.
      if (db.GetIfcIdForGuid(globalId_1).HasValue)
        throw new Exception("IfcChamferEdgeFeature.Spawn : database already contains guid " + globalId_1.IfcGuid);
      return new IfcChamferEdgeFeature(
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
        featureLength_9,
        width_10,
        height_11);
    }

    /// <summary>
    /// Rebuilds an entity from the attribute strings of one parsed line, where data[1] to data[10]
    /// map in order to OwnerHistory through Height; data[0] is not read because the GUID arrives
    /// already parsed.
    /// </summary>
    public static (bool, IfcBase) TryChamferEdgeFeatureFromIfcString(
      IfcDatabase database,
      IfcId id,
      Obtevia.QGuid globalId_1,
      List<string> data)
    {
      var success = true;
      string d;

      // A short row reads each missing position as "$", the STEP token for an unset attribute;
      // with 6 items, for example, positions 6 to 10 all become "$".
      d = 1 < data.Count ? data[1] : "$";
      Entry<IfcId> ownerHistory_2;
      if (!ImportIO.TryFromIfcString(d, out ownerHistory_2))
      {
        // A bad field does not stop the parse: it logs a warning, clears the success flag and
        // falls back to a Null entry, so every later field is still tried.
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcChamferEdgeFeature " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + d);
        ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      d = 2 < data.Count ? data[2] : "$";
      Entry<IfcId> name_3;
      if (!ImportIO.TryFromIfcString(d, out name_3))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcChamferEdgeFeature " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + d);
        name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      d = 3 < data.Count ? data[3] : "$";
      Entry<IfcId> description_4;
      if (!ImportIO.TryFromIfcString(d, out description_4))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcChamferEdgeFeature " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + d);
        description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      d = 4 < data.Count ? data[4] : "$";
      Entry<IfcId> objectType_5;
      if (!ImportIO.TryFromIfcString(d, out objectType_5))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcChamferEdgeFeature " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + d);
        objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      d = 5 < data.Count ? data[5] : "$";
      Entry<IfcId> objectPlacement_6;
      if (!ImportIO.TryFromIfcString(d, out objectPlacement_6))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcChamferEdgeFeature " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + d);
        objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      d = 6 < data.Count ? data[6] : "$";
      Entry<IfcId> representation_7;
      if (!ImportIO.TryFromIfcString(d, out representation_7))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcChamferEdgeFeature " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + d);
        representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      d = 7 < data.Count ? data[7] : "$";
      Entry<IfcId> tag_8;
      if (!ImportIO.TryFromIfcString(d, out tag_8))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcChamferEdgeFeature " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + d);
        tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      d = 8 < data.Count ? data[8] : "$";
      Entry<double> featureLength_9;
      if (!ImportIO.TryFromIfcString(d, out featureLength_9))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcChamferEdgeFeature " + id.ToIfcString() + " : Cannot parse Entry<double> from " + d);
        // The numeric fields fall back to a Null entry holding 0 instead of IfcId.Null.
        featureLength_9 = new Entry<double>(DataEntry.Null, 0);
      }
      d = 9 < data.Count ? data[9] : "$";
      Entry<double> width_10;
      if (!ImportIO.TryFromIfcString(d, out width_10))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcChamferEdgeFeature " + id.ToIfcString() + " : Cannot parse Entry<double> from " + d);
        width_10 = new Entry<double>(DataEntry.Null, 0);
      }
      d = 10 < data.Count ? data[10] : "$";
      Entry<double> height_11;
      if (!ImportIO.TryFromIfcString(d, out height_11))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcChamferEdgeFeature " + id.ToIfcString() + " : Cannot parse Entry<double> from " + d);
        height_11 = new Entry<double>(DataEntry.Null, 0);
      }

      // The entity is built, and so added to the database, even when success is false; the flag
      // and the logged warnings are the only signs that some fields were replaced.
      return (
        success,
        new IfcChamferEdgeFeature(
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
          featureLength_9,
          width_10,
          height_11));
    }

    /// <summary>
    /// Writes the attributes in their positional order. Name, Description, ObjectType and Tag are
    /// written through SelectToIfcString with the database, while the other references and the
    /// three numbers use plain ToIfcString.
    /// </summary>
    public override string ToString() =>
          IfcId.ToIfcString() + "= IFCCHAMFEREDGEFEATURE("
      + GlobalId.ToIfcString() + ","
      + OwnerHistory.ToIfcString() + ","
      + Name.SelectToIfcString(Database) + ","
      + Description.SelectToIfcString(Database) + ","
      + ObjectType.SelectToIfcString(Database) + ","
      + ObjectPlacement.ToIfcString() + ","
      + Representation.ToIfcString() + ","
      + Tag.SelectToIfcString(Database) + ","
      + FeatureLength.ToIfcString() + ","
      + Width.ToIfcString() + ","
      + Height.ToIfcString()
      + ");";

    /// <summary>
    /// Width and Height are numbers, so only the base attributes can name other entities.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();

    /// <summary>
    /// Copies this entity into another database, translating its own id and each id-valued
    /// attribute through map, while the GUID and the three numbers are reused unchanged. The public
    /// constructor registers the copy in other, which is why nothing is returned.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      var elementCopy = IfcId.IfcIdCopy(map);
      var ownerHistoryCopy = OwnerHistory.IfcIdCopy(map);
      var nameCopy = Name.IfcIdCopy(map);
      var descriptionCopy = Description.IfcIdCopy(map);
      var objectTypeCopy = ObjectType.IfcIdCopy(map);
      var objectPlacementCopy = ObjectPlacement.IfcIdCopy(map);
      var representationCopy = Representation.IfcIdCopy(map);
      var tagCopy = Tag.IfcIdCopy(map);

      new IfcChamferEdgeFeature(
        other,
        elementCopy,
        GlobalId,
        ownerHistoryCopy,
        nameCopy,
        descriptionCopy,
        objectTypeCopy,
        objectPlacementCopy,
        representationCopy,
        tagCopy,
        FeatureLength,
        Width,
        Height);
    }

    /// <summary>
    /// Full equality: GlobalId and OwnerHistory must also match, on top of everything SameContent
    /// checks.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
      IfcChamferEdgeFeature other;
      return
           item is not null
        && (object)(other = item as IfcChamferEdgeFeature) is not null
        && GlobalId == other.GlobalId
        && OwnerHistory == other.OwnerHistory
        && SameContent(other);
    }
    /// <summary>
    /// Compares the same attributes that ComputeContentHash feeds into the hash, so adding a field
    /// to one needs the same change in the other to keep them aligned.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
      IfcChamferEdgeFeature other;
      return
           item is not null
        && (object)(other = item as IfcChamferEdgeFeature) is not null
        && Name == other.Name
        && Description == other.Description
        && ObjectType == other.ObjectType
        && ObjectPlacement == other.ObjectPlacement
        && Representation == other.Representation
        && Tag == other.Tag
        && FeatureLength == other.FeatureLength
        && Width == other.Width
        && Height == other.Height;
    }

    /// <summary>
    /// Feeds the content attributes to the CRC in a fixed order; reordering these calls changes the
    /// resulting hash for the same data.
    /// </summary>
    private static uint ComputeContentHash(
      Entry<IfcId> name_3,
      Entry<IfcId> description_4,
      Entry<IfcId> objectType_5,
      Entry<IfcId> objectPlacement_6,
      Entry<IfcId> representation_7,
      Entry<IfcId> tag_8,
      Entry<double> featureLength_9,
      Entry<double> width_10,
      Entry<double> height_11)
    {
      var crc = new Obtevia.Crc32();
      crc.Add(name_3);
      crc.Add(description_4);
      crc.Add(objectType_5);
      crc.Add(objectPlacement_6);
      crc.Add(representation_7);
      crc.Add(tag_8);
      crc.Add(featureLength_9);
      crc.Add(width_10);
      crc.Add(height_11);
      return crc.Inverse;
    }

    public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
    /// <summary>
    /// Hashes through references: each id-valued attribute is hashed through the database with the
    /// add-on map instead of by its raw id, the three numbers are added directly, and the add-on
    /// list stored under this entity's own id is hashed last through DeepHashExpressSet.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      var crc = new Obtevia.Crc32();
      crc.AddDeepHash(Database, Name, addOns);
      crc.AddDeepHash(Database, Description, addOns);
      crc.AddDeepHash(Database, ObjectType, addOns);
      crc.AddDeepHash(Database, ObjectPlacement, addOns);
      crc.AddDeepHash(Database, Representation, addOns);
      crc.AddDeepHash(Database, Tag, addOns);
      crc.Add(FeatureLength);
      crc.Add(Width);
      crc.Add(Height);
      // When addOns is null or has no entry for this id, null is passed, which covers entities
      // that have no add-ons.
      crc.Add(
        Database.DeepHashExpressSet(
          addOns is not null
            && addOns.TryGetValue(IfcId, out var thisAddOns)
            ? thisAddOns
            : null,
          addOns,
          true));
      return crc.Inverse;
    }

    /// <summary>
    /// Mirrors DeepHash field by field and returns false at the first mismatch. It checks the type
    /// first, then each reference through both databases, then the three numbers, and last the two
    /// add-on lists, each looked up under its own entity's id.
    /// </summary>
    public override bool DeepEquals(
      Dictionary<IfcId, List<IfcId>> thisAddOns,
      IIfcBase item,
      Dictionary<IfcId, List<IfcId>> itemAddOns,
      bool callAsAddOn)
    {
      if (item is null)
        return false;
      IfcChamferEdgeFeature item_cast;
      if ((object)(item_cast = item as IfcChamferEdgeFeature) is null)
        return false;

      if (!Database.DeepEquals(Name, thisAddOns, item_cast.Database, item_cast.Name, itemAddOns))
        return false;
      if (!Database.DeepEquals(Description, thisAddOns, item_cast.Database, item_cast.Description, itemAddOns))
        return false;
      if (!Database.DeepEquals(ObjectType, thisAddOns, item_cast.Database, item_cast.ObjectType, itemAddOns))
        return false;
      if (!Database.DeepEquals(ObjectPlacement, thisAddOns, item_cast.Database, item_cast.ObjectPlacement, itemAddOns))
        return false;
      if (!Database.DeepEquals(Representation, thisAddOns, item_cast.Database, item_cast.Representation, itemAddOns))
        return false;
      if (!Database.DeepEquals(Tag, thisAddOns, item_cast.Database, item_cast.Tag, itemAddOns))
        return false;
      // Plain numeric fields need no database lookup, so they are compared directly with the Entry
      // operator.
      if (FeatureLength != item_cast.FeatureLength)
        return false;
      if (Width != item_cast.Width)
        return false;
      if (Height != item_cast.Height)
        return false;
      // Either side's list becomes null when its map is null or has no entry for its id, matching
      // how DeepHash looks it up.
      return Database.DeepEqualsExpressSet(
        thisAddOns is not null
          && thisAddOns.TryGetValue(IfcId, out var addOns0)
          ? addOns0
          : null,
        thisAddOns,
        item_cast.Database,
        itemAddOns is not null
          && itemAddOns.TryGetValue(item_cast.IfcId, out var addOns1)
          ? addOns1
          : null,
        itemAddOns,
        true);
    }
  }
}
