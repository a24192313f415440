/*
 * Models a pile entity that carries a GlobalId, an owner history, placement and representation
 * references, and two enumerated values. Instances come from three places: Spawn, which refuses a
 * guid that is already in the database; the parser, which reads positional attribute strings; and
 * AddCopyTo, which remaps ids into another database. The content hash, SameContent and the deep
 * hash and comparison leave out GlobalId and OwnerHistory, so two piles that differ only in those
 * fields count as equal content. SameData also requires GlobalId and OwnerHistory to match.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using NotIfc;
using Obtevia;

namespace NotIfc.Ifc4x3Add2 {
  public sealed class IfcPile : IfcDeepFoundation {
    /// <summary>
    /// These enum entries hold no ids. Hashing writes them as a Data byte followed by a value byte,
    /// and DeepEquals compares them directly.
    /// </summary>
    public readonly Entry<IfcPileTypeEnum> PredefinedType;
    public readonly Entry<IfcPileConstructionEnum> ConstructionType;
    public override IfcClassId ClassId() {
      return IfcClassId.IfcPile;
    }

    /// <summary>
    /// The content hash starts at name_3, so globalId_1 and ownerHistory_2 never affect it. The
    /// object registers itself once all fields are assigned.
    /// </summary>
    public IfcPile(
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
      Entry<IfcPileTypeEnum> predefinedType_9,
      Entry<IfcPileConstructionEnum> constructionType_10) : this(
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
          constructionType_10,
          ComputeContentHash(
            name_3,
            description_4,
            objectType_5,
            objectPlacement_6,
            representation_7,
            tag_8,
            predefinedType_9,
            constructionType_10)
      ) { AddToDatabase(); }

    /// <summary>
    /// Assigns the two enum fields after the base class has stored the shared object attributes,
    /// and does not register the object.
    /// </summary>
    IfcPile(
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
      Entry<IfcPileTypeEnum> predefinedType_9,
      Entry<IfcPileConstructionEnum> constructionType_10,
      uint contentHash
      ) : base(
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
        contentHash) {
      PredefinedType = predefinedType_9;
      ConstructionType = constructionType_10;
    }

    /// <summary>
    /// Unlike the content-based reuse in IfcPhysicalComplexQuantity.Spawn, a duplicate guid throws
    /// an exception. Content is not checked, so two piles with equal content but different guids
    /// can both be spawned. The new id is the current maximum plus one.
    /// </summary>
    public static IfcPile Spawn(
      IfcDatabase db,
      QGuid globalId_1,
      Entry<IfcId> ownerHistory_2,
      Entry<IfcId> name_3,
      Entry<IfcId> description_4,
      Entry<IfcId> objectType_5,
      Entry<IfcId> objectPlacement_6,
      Entry<IfcId> representation_7,
      Entry<IfcId> tag_8,
      Entry<IfcPileTypeEnum> predefinedType_9,
      Entry<IfcPileConstructionEnum> constructionType_10) {
      // A non-null result means the guid is already mapped to an id in db.
      if (db.GetIfcIdForGuid(globalId_1) != null) {
        throw new Exception("IfcPile.Spawn : database already contains guid " + globalId_1.IfcGuid);
      }
      return new IfcPile(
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
        predefinedType_9,
        constructionType_10);
    }

    /// <summary>
    /// The guid arrives already parsed as globalId_1, so data[0] is skipped and positions 1 to 9
    /// are read. A missing position is read as "$". Each failure logs an error, clears the success
    /// flag and substitutes a null entry, and the object is built and registered either way.
    /// </summary>
    public static (bool, IfcBase) TryPileFromIfcString(
      IfcDatabase database,
      IfcId id,
      QGuid globalId_1,
      List<string> data) {
      string s;
      var ret_b = true;
      s = data.Count > 1 ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2)) {
        ret_b = false;
        Messages.Handle(
          Messages.Type.Error,
          "IfcPile " + id.ToIfcString() +
          " : Cannot parse Entry<IfcId> from " + s);
        ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = data.Count > 2 ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3)) {
        ret_b = false;
        Messages.Handle(
          Messages.Type.Error,
          "IfcPile " + id.ToIfcString() +
          " : Cannot parse Entry<IfcId> from " + s);
        name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = data.Count > 3 ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4)) {
        ret_b = false;
        Messages.Handle(
          Messages.Type.Error,
          "IfcPile " + id.ToIfcString() +
          " : Cannot parse Entry<IfcId> from " + s);
        description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = data.Count > 4 ? data[4] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectType_5)) {
        ret_b = false;
        Messages.Handle(
          Messages.Type.Error,
          "IfcPile " + id.ToIfcString() +
          " : Cannot parse Entry<IfcId> from " + s);
        objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = data.Count > 5 ? data[5] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectPlacement_6)) {
        ret_b = false;
        Messages.Handle(
          Messages.Type.Error,
          "IfcPile " + id.ToIfcString() +
          " : Cannot parse Entry<IfcId> from " + s);
        objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = data.Count > 6 ? data[6] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> representation_7)) {
        ret_b = false;
        Messages.Handle(
          Messages.Type.Error,
          "IfcPile " + id.ToIfcString() +
          " : Cannot parse Entry<IfcId> from " + s);
        representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = data.Count > 7 ? data[7] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> tag_8)) {
        ret_b = false;
        Messages.Handle(
          Messages.Type.Error,
          "IfcPile " + id.ToIfcString() +
          " : Cannot parse Entry<IfcId> from " + s);
        tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = data.Count > 8 ? data[8] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcPileTypeEnum> predefinedType_9)) {
        ret_b = false;
        Messages.Handle(
          Messages.Type.Error,
          "IfcPile " + id.ToIfcString() +
          " : Cannot parse Entry<Ifc4x3Add2.IfcPileTypeEnum> from " + s);
        // A failed enum parse falls back to a null entry carrying IfcPileTypeEnum.NULL as its
        // value.
        predefinedType_9 = new Entry<IfcPileTypeEnum>(DataEntry.Null, IfcPileTypeEnum.NULL);
      }
      s = data.Count > 9 ? data[9] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcPileConstructionEnum> constructionType_10)) {
        ret_b = false;
        Messages.Handle(
          Messages.Type.Error,
          "IfcPile " + id.ToIfcString() +
          " : Cannot parse Entry<Ifc4x3Add2.IfcPileConstructionEnum> from " + s);
        constructionType_10 = new Entry<IfcPileConstructionEnum>(DataEntry.Null, IfcPileConstructionEnum.NULL);
      }
      return (ret_b, new IfcPile(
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
        constructionType_10));
    }

    /// <summary>
    /// GlobalId comes first, matching the position the parser skips. OwnerHistory, ObjectPlacement,
    /// Representation and the two enums use the plain writer, and the select-typed fields use
    /// SelectToIfcString with the owning database.
    /// </summary>
    public override string ToString() {
      return ImportIO.ToIfcString(IfcId) + "= IFCPILE(" +
        GlobalId.ToIfcString() + "," +
        ImportIO.ToIfcString(OwnerHistory) + "," +
        ImportIO.SelectToIfcString(Name, Database) + "," +
        ImportIO.SelectToIfcString(Description, Database) + "," +
        ImportIO.SelectToIfcString(ObjectType, Database) + "," +
        ImportIO.ToIfcString(ObjectPlacement) + "," +
        ImportIO.ToIfcString(Representation) + "," +
        ImportIO.SelectToIfcString(Tag, Database) + "," +
        ImportIO.ToIfcString(PredefinedType) + "," +
        ImportIO.ToIfcString(ConstructionType) + ");";
    }

    /// <summary>
    /// The pile adds no references of its own, because its only new fields are enums.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds() {
      return base.ReferencedIfcIds();
    }

    /// <summary>
    /// Only id-bearing fields are remapped through map. GlobalId and both enum values are copied
    /// unchanged, and the copy registers itself in other through the public constructor, which does
    /// not perform the guid check that Spawn does.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
      var id = SharedExtensions.IfcIdCopy(IfcId, map);
      var ownerHistory = OwnerHistory.IfcIdCopy(map);
      var name = Name.IfcIdCopy(map);
      var description = Description.IfcIdCopy(map);
      var objectType = ObjectType.IfcIdCopy(map);
      var objectPlacement = ObjectPlacement.IfcIdCopy(map);
      var representation = Representation.IfcIdCopy(map);
      var tag = Tag.IfcIdCopy(map);
      new IfcPile(other, id, GlobalId, ownerHistory, name, description, objectType, objectPlacement, representation, tag, PredefinedType, ConstructionType);
    }

    /// <summary>
    /// Identity needs the same GlobalId and the same OwnerHistory entry on top of equal content. A
    /// null item or one of another type returns false.
    /// </summary>
    public override bool SameData(IIfcBase item) {
      if (item != null) {
        var opt = item as IfcPile;
        if (opt != null) {
          if (GlobalId == opt.GlobalId) {
            if (OwnerHistory == opt.OwnerHistory) {
              return SameContent(opt);
            }
          }
        }
      }
      return false;
    }

    /// <summary>
    /// Compares every attribute except GlobalId and OwnerHistory, with plain Entry equality and
    /// without resolving references.
    /// </summary>
    public override bool SameContent(IIfcBase item) {
      if (item != null) {
        var opt = item as IfcPile;
        if (opt != null) {
          if (
            Name == opt.Name &&
            Description == opt.Description &&
            ObjectType == opt.ObjectType &&
            ObjectPlacement == opt.ObjectPlacement &&
            Representation == opt.Representation &&
            Tag == opt.Tag &&
            PredefinedType == opt.PredefinedType &&
            ConstructionType == opt.ConstructionType) {
            return true;
          }
        }
      }
      return false;
    }

    /// <summary>
    /// Hashes the content attributes in declaration order. Id entries go through Crc32.Add, and
    /// each enum contributes its Data byte, plus its value byte only when Data is Value.
    /// </summary>
    static uint ComputeContentHash(
      Entry<IfcId> name_3,
      Entry<IfcId> description_4,
      Entry<IfcId> objectType_5,
      Entry<IfcId> objectPlacement_6,
      Entry<IfcId> representation_7,
      Entry<IfcId> tag_8,
      Entry<IfcPileTypeEnum> predefinedType_9,
      Entry<IfcPileConstructionEnum> constructionType_10) {
      var crc32 = new Crc32();
      crc32.Add(name_3);
      crc32.Add(description_4);
      crc32.Add(objectType_5);
      crc32.Add(objectPlacement_6);
      crc32.Add(representation_7);
      crc32.Add(tag_8);
      // Writing the Data byte first means a null or unset enum contributes a single byte. A
      // present value contributes two, so an absent value and a present one hash differently.
      crc32.Add((byte)predefinedType_9.Data);
      if (predefinedType_9.Data == DataEntry.Value) {
        crc32.Add((byte)predefinedType_9.Value);
      }
      crc32.Add((byte)constructionType_10.Data);
      if (constructionType_10.Data == DataEntry.Value) {
        crc32.Add((byte)constructionType_10.Value);
      }
      return crc32.Inverse;
    }

    public override IEnumerable<IfcId> AddOnTo() {
      return Enumerable.Empty<IfcId>();
    }

    /// <summary>
    /// Follows the same layout as ComputeContentHash, but id fields are hashed deeply through
    /// Database. The add-on list registered for this id is folded in at the end, and null is hashed
    /// when there is none.
    /// </summary>
    public override uint DeepHash(
      Dictionary<IfcId, List<IfcId>> addOns,
      bool callAsAddOn) {
      var crc32 = new Crc32();
      crc32.AddDeepHash(Database, Name, addOns);
      crc32.AddDeepHash(Database, Description, addOns);
      crc32.AddDeepHash(Database, ObjectType, addOns);
      crc32.AddDeepHash(Database, ObjectPlacement, addOns);
      crc32.AddDeepHash(Database, Representation, addOns);
      crc32.AddDeepHash(Database, Tag, addOns);
      crc32.Add((byte)PredefinedType.Data);
      if (PredefinedType.Data == DataEntry.Value) {
        crc32.Add((byte)PredefinedType.Value);
      }
      crc32.Add((byte)ConstructionType.Data);
      if (ConstructionType.Data == DataEntry.Value) {
        crc32.Add((byte)ConstructionType.Value);
      }
      List<IfcId> ids;
      ids = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> AddOns)
        ? AddOns
        : null;
      crc32.Add(SharedDeepComparison.DeepHashExpressSet(
        Database, ids, addOns, true));
      return crc32.Inverse;
    }

    public override bool DeepEquals(
      Dictionary<IfcId, List<IfcId>> thisAddOns,
      IIfcBase item,
      Dictionary<IfcId, List<IfcId>> itemAddOns,
      bool callAsAddOn) {
      // A null item or one that is not an IfcPile is never deep-equal.
      if (item == null) {
        return false;
      }
      var opt = item as IfcPile;
      if (opt == null) {
        return false;
      }
      // Id-bearing fields are compared through ImportDeepComparison across both databases, in the
      // same order DeepHash uses, and the method returns at the first mismatch.
      if (!ImportDeepComparison.DeepEquals(
          Database, Name, thisAddOns, opt.Database, opt.Name, itemAddOns)) {
        return false;
      }
      if (!ImportDeepComparison.DeepEquals(
          Database, Description, thisAddOns, opt.Database, opt.Description, itemAddOns)) {
        return false;
      }
      if (!ImportDeepComparison.DeepEquals(
          Database, ObjectType, thisAddOns, opt.Database, opt.ObjectType, itemAddOns)) {
        return false;
      }
      if (!ImportDeepComparison.DeepEquals(
          Database, ObjectPlacement, thisAddOns, opt.Database, opt.ObjectPlacement, itemAddOns)) {
        return false;
      }
      if (!ImportDeepComparison.DeepEquals(
          Database, Representation, thisAddOns, opt.Database, opt.Representation, itemAddOns)) {
        return false;
      }
      if (!ImportDeepComparison.DeepEquals(
          Database, Tag, thisAddOns, opt.Database, opt.Tag, itemAddOns)) {
        return false;
      }
      // The enum entries reference nothing, so direct Entry comparison is enough here.
      if (PredefinedType != opt.PredefinedType) {
        return false;
      }
      if (ConstructionType != opt.ConstructionType) {
        return false;
      }
      // Each side's add-on list is found under its own id in its own dictionary, and null is used
      // when none is registered. The two lists are then compared with the same set-style helper
      // used for hashing.
      List<IfcId> idsA;
      idsA = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> AddOns))
        ? AddOns : null;
      List<IfcId> idsB;
      idsB = (itemAddOns != null && itemAddOns.TryGetValue(opt.IfcId, out List<IfcId> opt_AddOns))
        ? opt_AddOns : null;
      return SharedDeepComparison.DeepEqualsExpressSet(
        Database, idsA, thisAddOns, opt.Database, idsB, itemAddOns, true);
    }
  }
}
