/*
 * Represents one wall record in an in-memory IFC database, holding the nine attributes that follow
 * its GUID. New walls arrive through Spawn, which picks the next free id, or through
 * TryWallFromIfcString, which uses the id given by the reader. Both end in the public constructor,
 * which hashes every attribute except GlobalId and OwnerHistory and then calls AddToDatabase.
 * SameContent and ComputeContentHash cover the same fields, and SameData adds GlobalId and
 * OwnerHistory. DeepHash and DeepEquals follow references into the database and include add-on
 * lists.
 */
namespace NotIfc.Ifc4x3Add2;
using System;
using System.Collections.Generic;
using System.Linq;

public class IfcWall : IfcBuiltElement {
  /// <summary>
  /// Optional wall subtype, the one attribute this class adds to IfcBuiltElement; it holds no
  /// IfcId, so it plays no part in id remapping or in the referenced-id list.
  /// </summary>
  public readonly Entry<IfcWallTypeEnum> PredefinedType;
  public override IfcClassId ClassId() {
    return IfcClassId.IfcWall;
  }

  /// <summary>
  /// The content hash is computed from the arguments before the object exists, and AddToDatabase
  /// runs only after the protected constructor has set PredefinedType, so the registered object is
  /// fully filled.
  /// </summary>
  public IfcWall(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcWallTypeEnum> predefinedType_9) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9,
                                ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9)) {
    AddToDatabase();
  }
  /// <summary>
  /// Shared with IfcWallStandardCase; it does not call AddToDatabase, and the caller passes in a
  /// hash it has already computed.
  /// </summary>
  protected IfcWall(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcWallTypeEnum> predefinedType_9, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash) {
    PredefinedType = predefinedType_9;
  }
  public static IfcWall Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcWallTypeEnum> predefinedType_9) {
    // A GUID already present in db raises an exception instead of creating a second entity for it.
    if (db.GetIfcIdForGuid(globalId_1).HasValue)
      throw new Exception("IfcWall.Spawn : database already contains guid " + globalId_1.IfcGuid );
    // The new id is one above the current maximum: a database whose largest id is 41 gets this
    // wall as 42.
    return new IfcWall(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
  }
  /// <summary>
  /// Position 0 of data is not read, because the GUID arrives already parsed in globalId_1. A field
  /// that fails to parse is reported, replaced by a Null entry and clears allOk, but the wall is
  /// still built and registered, so an object comes back even when the flag reports failure.
  /// </summary>
  public static (bool, IfcBase) TryWallFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data) {
    bool allOk = true;
    // Positions past the end of data are parsed as the string "$"; with data.Count of 5, indices 5
    // to 8 all receive "$".
    string s = 1 < data.Count ? data[1] : "$";
    if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2)) {
      allOk = false;
      Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcWall " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
      ownerHistory_2 = new Entry<IfcId> (DataEntry.Null, NotIfc.IfcId.Null);
    }
    s = 2 < data.Count ? data[2] : "$";
    if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3)) {
      allOk = false;
      Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcWall " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
      name_3 = new Entry<IfcId> (DataEntry.Null, NotIfc.IfcId.Null);
    }
    s = 3 < data.Count ? data[3] : "$";
    if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4)) {
      allOk = false;
      Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcWall " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
      description_4 = new Entry<IfcId> (DataEntry.Null, NotIfc.IfcId.Null);
    }
    s = 4 < data.Count ? data[4] : "$";
    if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectType_5)) {
      allOk = false;
      Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcWall " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
      objectType_5 = new Entry<IfcId> (DataEntry.Null, NotIfc.IfcId.Null);
    }
    s = 5 < data.Count ? data[5] : "$";
    if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectPlacement_6)) {
      allOk = false;
      Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcWall " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
      objectPlacement_6 = new Entry<IfcId> (DataEntry.Null, NotIfc.IfcId.Null);
    }
    s = 6 < data.Count ? data[6] : "$";
    if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> representation_7)) {
      allOk = false;
      Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcWall " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
      representation_7 = new Entry<IfcId> (DataEntry.Null, NotIfc.IfcId.Null);
    }
    s = 7 < data.Count ? data[7] : "$";
    if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> tag_8)) {
      allOk = false;
      Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcWall " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
      tag_8 = new Entry<IfcId> (DataEntry.Null, NotIfc.IfcId.Null);
    }
    s = 8 < data.Count ? data[8] : "$";
    if(!ImportIO.TryFromIfcString(s, out Entry<IfcWallTypeEnum> predefinedType_9)) {
      allOk = false;
      Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcWall " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcWallTypeEnum> from " + s);
      predefinedType_9 = new Entry<IfcWallTypeEnum> (DataEntry.Null, IfcWallTypeEnum.NULL);
    }
    return (allOk, new IfcWall(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
  }
  public override string ToString() {
    // Name, Description, ObjectType and Tag are written through SelectToIfcString with the
    // database, while the other attributes use plain ToIfcString.
    return IfcId.ToIfcString() + "= IFCWALL(" +
                GlobalId.ToIfcString() + ","
                + OwnerHistory.ToIfcString() + ","
                + Name.SelectToIfcString(Database) + ","
                + Description.SelectToIfcString(Database) + ","
                + ObjectType.SelectToIfcString(Database) + ","
                + ObjectPlacement.ToIfcString() + ","
                + Representation.ToIfcString() + ","
                + Tag.SelectToIfcString(Database) + ","
                + PredefinedType.ToIfcString() + ");";
  }
  public override IEnumerable<IfcId> ReferencedIfcIds() {
    return base.ReferencedIfcIds();
  }
  /// <summary>
  /// Translates this wall's own id and each IfcId attribute through map, passes GlobalId and
  /// PredefinedType unchanged, and lets the public constructor register the copy in other.
  /// </summary>
  public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
    var id = IfcId.IfcIdCopy(map);
    var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
    var name_3 = Name.IfcIdCopy(map);
    var description_4 = Description.IfcIdCopy(map);
    var objectType_5 = ObjectType.IfcIdCopy(map);
    var objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
    var representation_7 = Representation.IfcIdCopy(map);
    var tag_8 = Tag.IfcIdCopy(map);
    new IfcWall(other, id, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType);
  }
  public override bool SameData(IIfcBase item) {
    if (item == null) return false;
    if (item is not IfcWall a) return false;
    // Adds GlobalId and OwnerHistory, the two fields left out of SameContent and of the content
    // hash.
    return GlobalId == a.GlobalId && OwnerHistory == a.OwnerHistory && SameContent(a);
  }
  public override bool SameContent(IIfcBase item) {
    if (item == null) return false;
    if (item is not IfcWall a) return false;
    // The ClassId test rejects an IfcWallStandardCase even though it passes the is IfcWall check,
    // so equal fields across the two classes do not count as the same content.
    return IfcClassId.IfcWall == a.ClassId() && Name == a.Name && Description == a.Description && ObjectType == a.ObjectType && ObjectPlacement == a.ObjectPlacement && Representation == a.Representation && Tag == a.Tag && PredefinedType == a.PredefinedType;
  }
  /// <summary>
  /// For the enum, the presence flag is always added and the value byte only when the flag is
  /// Value, so two Null entries hash alike whatever value they store; the byte casts keep only the
  /// low 8 bits.
  /// </summary>
  static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcWallTypeEnum> predefinedType_9) {
    var crc32 = new Obtevia.Crc32();
    crc32.Add(name_3);
    crc32.Add(description_4);
    crc32.Add(objectType_5);
    crc32.Add(objectPlacement_6);
    crc32.Add(representation_7);
    crc32.Add(tag_8);
    crc32.Add((byte)predefinedType_9.Data);
    if(predefinedType_9.Data == DataEntry.Value) {
      crc32.Add((byte)predefinedType_9.Value);
    }
    return crc32.Inverse;
  }
  public override IEnumerable<IfcId> AddOnTo() {
    // A wall is not registered as an add-on of any other entity.
    return Enumerable.Empty<IfcId>();
  }
  /// <summary>
  /// Each reference is hashed through the entity it resolves to in Database. At the end, the add-on
  /// list stored under this IfcId is hashed as a set; null is passed when addOns is null or has no
  /// entry.
  /// </summary>
  public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
    var crc32 = new Obtevia.Crc32();
    crc32.AddDeepHash(Database, Name, addOns);
    crc32.AddDeepHash(Database, Description, addOns);
    crc32.AddDeepHash(Database, ObjectType, addOns);
    crc32.AddDeepHash(Database, ObjectPlacement, addOns);
    crc32.AddDeepHash(Database, Representation, addOns);
    crc32.AddDeepHash(Database, Tag, addOns);
    crc32.Add((byte)PredefinedType.Data);
    if(PredefinedType.Data == DataEntry.Value) {
      crc32.Add((byte)PredefinedType.Value);
    }
    var addOnTo = addOns is not null && addOns.TryGetValue(IfcId, out var a) ? a : null;
    crc32.Add(Database.DeepHashExpressSet(addOnTo, addOns, true));
    return crc32.Inverse;
  }
  public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
    if(item == null) return false;
    if (item is not IfcWall a) return false;
    if (IfcClassId.IfcWall != a.ClassId()) return false;
    if (!Database.DeepEquals(Name, thisAddOns, a.Database, a.Name, itemAddOns)) return false;
    if (!Database.DeepEquals(Description, thisAddOns, a.Database, a.Description, itemAddOns)) return false;
    if (!Database.DeepEquals(ObjectType, thisAddOns, a.Database, a.ObjectType, itemAddOns)) return false;
    if (!Database.DeepEquals(ObjectPlacement, thisAddOns, a.Database, a.ObjectPlacement, itemAddOns)) return false;
    if (!Database.DeepEquals(Representation, thisAddOns, a.Database, a.Representation, itemAddOns)) return false;
    if (!Database.DeepEquals(Tag, thisAddOns, a.Database, a.Tag, itemAddOns)) return false;
    if (PredefinedType != a.PredefinedType) return false;
    // Once all attributes match, the add-on lists of both walls, each looked up by its own id in
    // its own map, must be equal as sets across the two databases.
    var ao = thisAddOns is not null && thisAddOns.TryGetValue(IfcId, out var t) ? t : null;
    var ai = itemAddOns is not null && itemAddOns.TryGetValue(a.IfcId, out var i) ? i : null;
    return Database.DeepEqualsExpressSet(ao, thisAddOns, a.Database, ai, itemAddOns, true);
  }
}
