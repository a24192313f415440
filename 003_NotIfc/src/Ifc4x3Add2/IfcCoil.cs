/*
 * Models a coil device with a globally unique id, an owner-history reference, six further
 * reference entries and a PredefinedType enum, stored in an IfcDatabase. Spawn does no content
 * lookup: it rejects a guid the database already holds and otherwise always creates a new object.
 * GlobalId and OwnerHistory are left out of the content hash, SameContent and the deep
 * comparisons, and only SameData checks them. Parsing, ToString and AddCopyTo move the attributes
 * between text, this object and another database in one fixed order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2 {
  public sealed class IfcCoil : IfcEnergyConversionDevice {
    /// <summary>
    /// Enum entry. Its Data state always enters the hashes, and its Value enters only when Data is
    /// DataEntry.Value.
    /// </summary>
    public readonly Entry<IfcCoilTypeEnum> PredefinedType;
    public override IfcClassId ClassId() { return IfcClassId.IfcCoil; }

    /// <summary>
    /// The content hash covers name_3 through predefinedType_9 only; the object is then registered
    /// through AddToDatabase.
    /// </summary>
    public IfcCoil(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcCoilTypeEnum> predefinedType_9) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9)) {
      AddToDatabase();
    }
    /// <summary>
    /// Passes everything except PredefinedType to the base class, together with the precomputed
    /// hash.
    /// </summary>
    private IfcCoil(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcCoilTypeEnum> predefinedType_9, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash) {
      PredefinedType = predefinedType_9;
    }

    /// <summary>
    /// Throws when globalId_1 is already mapped to an id in db. Otherwise it assigns MaxIfcId() + 1
    /// (42 when the largest is 41), and the public constructor registers the object.
    /// </summary>
    public static IfcCoil Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcCoilTypeEnum> predefinedType_9) {
      if (db.GetIfcIdForGuid(globalId_1) != null) {
        throw new Exception("IfcCoil.Spawn : database already contains guid " + globalId_1.IfcGuid);
      }
      return new IfcCoil(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
    }

    /// <summary>
    /// Reads attributes from data[1] onward, the field suffixed n coming from data[n - 1]
    /// (ownerHistory_2 from data[1], predefinedType_9 from data[8]); the global id comes from
    /// globalId_1 rather than from data.
    /// </summary>
    public static (bool, IfcBase) TryCoilFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data) {
      bool success = true;
      string ifcString;

      // Indices past the end read as "$", so a five-element list leaves objectPlacement_6 through
      // predefinedType_9 to be parsed from "$".
      ifcString = data.Count > 1 ? data[1] : "$";
      // Each failed field logs its own error, clears success and falls back to a Null entry, so
      // later fields are still parsed.
      if (!ImportIO.TryFromIfcString(ifcString, out Entry<IfcId> ownerHistory_2)) {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcCoil " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcString);
        ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      ifcString = data.Count > 2 ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(ifcString, out Entry<IfcId> name_3)) {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcCoil " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcString);
        name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      ifcString = data.Count > 3 ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(ifcString, out Entry<IfcId> description_4)) {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcCoil " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcString);
        description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      ifcString = data.Count > 4 ? data[4] : "$";
      if (!ImportIO.TryFromIfcString(ifcString, out Entry<IfcId> objectType_5)) {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcCoil " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcString);
        objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      ifcString = data.Count > 5 ? data[5] : "$";
      if (!ImportIO.TryFromIfcString(ifcString, out Entry<IfcId> objectPlacement_6)) {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcCoil " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcString);
        objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      ifcString = data.Count > 6 ? data[6] : "$";
      if (!ImportIO.TryFromIfcString(ifcString, out Entry<IfcId> representation_7)) {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcCoil " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcString);
        representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      ifcString = data.Count > 7 ? data[7] : "$";
      if (!ImportIO.TryFromIfcString(ifcString, out Entry<IfcId> tag_8)) {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcCoil " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcString);
        tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      ifcString = data.Count > 8 ? data[8] : "$";
      // A failed enum parse falls back to IfcCoilTypeEnum.NULL marked DataEntry.Null.
      if (!ImportIO.TryFromIfcString(ifcString, out Entry<IfcCoilTypeEnum> predefinedType_9)) {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcCoil " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcCoilTypeEnum> from " + ifcString);
        predefinedType_9 = new Entry<IfcCoilTypeEnum>(DataEntry.Null, IfcCoilTypeEnum.NULL);
      }
      // The coil is constructed and registered even when success is false; the flag only tells the
      // caller that some field used a fallback.
      return (success, new IfcCoil(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
    }

    /// <summary>
    /// Name, Description, ObjectType and Tag are written through SelectToIfcString with Database,
    /// and the other attributes are written directly. The GlobalId call is qualified with global::,
    /// so it binds to the ImportIO type in the global namespace.
    /// </summary>
    public override string ToString() {
      return ImportIO.ToIfcString(IfcId)
        + "= IFCCOIL("
        + global::ImportIO.ToIfcString(GlobalId) + ","
        + ImportIO.ToIfcString(OwnerHistory) + ","
        + ImportIO.SelectToIfcString(Name, Database) + ","
        + ImportIO.SelectToIfcString(Description, Database) + ","
        + ImportIO.SelectToIfcString(ObjectType, Database) + ","
        + ImportIO.ToIfcString(ObjectPlacement) + ","
        + ImportIO.ToIfcString(Representation) + ","
        + ImportIO.SelectToIfcString(Tag, Database) + ","
        + ImportIO.ToIfcString(PredefinedType) +
        ");";
    }

    public override IEnumerable<IfcId> ReferencedIfcIds() {
      return base.ReferencedIfcIds();
    }
    /// <summary>
    /// Remaps this id and the seven reference entries through map, while GlobalId and
    /// PredefinedType go to the copy unchanged; the public constructor registers the copy in other.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
      IfcId id =  SharedExtensions.IfcIdCopy(IfcId, map) ;
      Entry<IfcId> ownerHistory_2 = ImportExtensions.IfcIdCopy(OwnerHistory, map) ;
      Entry<IfcId> name_3 = ImportExtensions.IfcIdCopy(Name, map) ;
      Entry<IfcId> description_4 = ImportExtensions.IfcIdCopy(Description, map) ;
      Entry<IfcId> objectType_5 = ImportExtensions.IfcIdCopy(ObjectType, map) ;
      Entry<IfcId> objectPlacement_6 = ImportExtensions.IfcIdCopy(ObjectPlacement, map) ;
      Entry<IfcId> representation_7 = ImportExtensions.IfcIdCopy(Representation, map) ;
      Entry<IfcId> tag_8 = ImportExtensions.IfcIdCopy(Tag, map) ;
      new IfcCoil(other, id, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType);
    }

    /// <summary>
    /// Adds GlobalId and OwnerHistory to the checks of SameContent; an item of another type gives
    /// false.
    /// </summary>
    public override bool SameData(IIfcBase item) {
      if (item is IfcCoil other) {
        return GlobalId == other.GlobalId && OwnerHistory == other.OwnerHistory && SameContent(other);
      }
      return false;
    }
    /// <summary>
    /// Reference entries are compared with == without following them into the database.
    /// </summary>
    public override bool SameContent(IIfcBase item) {
      if (item is IfcCoil other) {
        return Name == other.Name && Description == other.Description && ObjectType == other.ObjectType && ObjectPlacement == other.ObjectPlacement && Representation == other.Representation && Tag == other.Tag && PredefinedType == other.PredefinedType;
      }
      return false;
    }
    /// <summary>
    /// Follows the attribute order of DeepHash. PredefinedType always adds its Data byte and adds
    /// its Value byte only when Data is DataEntry.Value, so two Null entries hash alike whatever
    /// Value they hold.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcCoilTypeEnum> predefinedType_9) {
      Crc32 crc32 = new Crc32();
      crc32.Add(name_3);
      crc32.Add(description_4);
      crc32.Add(objectType_5);
      crc32.Add(objectPlacement_6);
      crc32.Add(representation_7);
      crc32.Add(tag_8);
      crc32.Add((byte)predefinedType_9.Data);
      if (predefinedType_9.Data == DataEntry.Value) {
        crc32.Add((byte)predefinedType_9.Value);
      }
      return crc32.Inverse;
    }

    public override IEnumerable<IfcId> AddOnTo() {
      return Enumerable.Empty<IfcId>();
    }

    /// <summary>
    /// Hashes the six reference entries by what they reference in Database, then PredefinedType by
    /// the same Data/Value rule as ComputeContentHash. The add-on list kept under this IfcId comes
    /// last and is null when addOns is null or lacks the key.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
      Crc32 crc32 = new Crc32();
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
      // add-on hash
      List<IfcId> selfAddOns = addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> value)
        ? value
        : null;
      crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, selfAddOns, addOns, true));
      return crc32.Inverse;
    }
    /// <summary>
    /// Returns false at the first mismatch, checking in order: a null or non-coil item, each
    /// reference entry deep-compared across the two databases in hash order, PredefinedType by
    /// entry inequality, and last the add-on lists each side keeps under its own IfcId.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
      if (item == null) { return false; }
      if (!(item is IfcCoil other)) { return false; }
      if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns)) { return false; }
      if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns)) { return false; }
      if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns)) { return false; }
      if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, other.Database, other.ObjectPlacement, itemAddOns)) { return false; }
      if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, other.Database, other.Representation, itemAddOns)) { return false; }
      if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, other.Database, other.Tag, itemAddOns)) { return false; }
      if (PredefinedType != other.PredefinedType) { return false; }
      // add-on comparison
      List<IfcId> thisSelfAddOns = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> thisValue)
        ? thisValue
        : null;
      List<IfcId> itemSelfAddOns = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> itemValue)
        ? itemValue
        : null;
      return SharedDeepComparison.DeepEqualsExpressSet(Database, thisSelfAddOns, thisAddOns, other.Database, itemSelfAddOns, itemAddOns, true);
    }
  }
}
