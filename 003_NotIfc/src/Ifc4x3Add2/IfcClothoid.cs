/*
 * Models a clothoid as a position reference (Position, held by the base class) plus a
 * ClothoidConstant value, stored in an IfcDatabase. Spawn reuses an equal stored object found
 * through a hash of both fields, while the public constructor and the text parser register
 * directly. The comparison methods treat the constant as a plain value, but they follow Position
 * into the database for deep hashing and deep equality.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2 {
  public sealed class IfcClothoid : IfcSpiral {
    /// <summary>
    /// Plain value: it is hashed and compared directly and copied unchanged by AddCopyTo, unlike
    /// Position, which is an id that is remapped on copy.
    /// </summary>
    public readonly Entry<double> ClothoidConstant;
    public override IfcClassId ClassId() { return IfcClassId.IfcClothoid; }

    public IfcClothoid(IfcDatabase database, IfcId id, Entry<IfcId> position_1, Entry<double> clothoidConstant_2) : this(database, id, position_1, clothoidConstant_2, ComputeContentHash(position_1, clothoidConstant_2)) {
      AddToDatabase();
    }
    private IfcClothoid(IfcDatabase database, IfcId id, Entry<IfcId> position_1, Entry<double> clothoidConstant_2, uint contentHash) : base(database, id, position_1, contentHash) {
      ClothoidConstant = clothoidConstant_2;
    }

    /// <summary>
    /// Reuses the stored object with the smallest matching id when ExistingIfcId returns any;
    /// otherwise it allocates MaxIfcId() + 1 and registers the new object.
    /// </summary>
    public static IfcClothoid Spawn(IfcDatabase db, Entry<IfcId> position_1, Entry<double> clothoidConstant_2) {
      uint contentHash = ComputeContentHash(position_1, clothoidConstant_2);
      IEnumerable<IfcId> existingIds = db.ExistingIfcId(new IfcClothoid(null, IfcId.Null, position_1, clothoidConstant_2, contentHash));
      if (existingIds != null) {
        return (IfcClothoid)db.GetObject(new IfcId(existingIds.Select(x => x.Id).Min()));
      }
      IfcClothoid newIfcClothoid = new IfcClothoid(db, new IfcId(db.MaxIfcId() + 1), position_1, clothoidConstant_2, contentHash);
      newIfcClothoid.AddToDatabase();
      return newIfcClothoid;
    }

    /// <summary>
    /// Parses Position from data[0] as a select, which needs database, and the constant from
    /// data[1]. Each field fails on its own, logging an error and falling back to a Null entry
    /// (IfcId.Null or 0.0), and a one-element list reads the constant as "$".
    /// </summary>
    public static (bool, IfcBase) TryClothoidFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data) {
      bool success = true;
      string ifcString = data.Count > 0 ? data[0] : "$";
      if (!ImportIO.TrySelectFromIfcString(ifcString, database, out Entry<IfcId> position_1)) {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcClothoid " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + ifcString);
        position_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      ifcString = data.Count > 1 ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(ifcString, out Entry<double> clothoidConstant_2)) {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcClothoid " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + ifcString);
        clothoidConstant_2 = new Entry<double>(DataEntry.Null, 0.0);
      }
      return (success, new IfcClothoid(database, id, position_1, clothoidConstant_2));
    }

    public override string ToString() {
      return ImportIO.ToIfcString(IfcId)
        + "= IFCCLOTHOID("
        + ImportIO.SelectToIfcString(Position, Database) + ","
        + ImportIO.ToIfcString(ClothoidConstant) +
        ");";
    }

    public override IEnumerable<IfcId> ReferencedIfcIds() {
      return base.ReferencedIfcIds();
    }
    /// <summary>
    /// The copy is registered in other by the public constructor.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
      IfcId id =  SharedExtensions.IfcIdCopy(IfcId, map) ;
      Entry<IfcId> position_1 = ImportExtensions.IfcIdCopy(Position, map) ;
      new IfcClothoid(other, id, position_1, ClothoidConstant);
    }

    public override bool SameData(IIfcBase item) {
      return SameContent(item);
    }
    /// <summary>
    /// Position is compared here by entry equality, not by following the referenced object as
    /// DeepEquals does.
    /// </summary>
    public override bool SameContent(IIfcBase item) {
      if (item is IfcClothoid other) {
        return Position == other.Position && ClothoidConstant == other.ClothoidConstant;
      }
      return false;
    }
    private static uint ComputeContentHash(Entry<IfcId> position_1, Entry<double> clothoidConstant_2) {
      Crc32 crc32 = new Crc32();
      crc32.Add(position_1);
      crc32.Add(clothoidConstant_2);
      return crc32.Inverse;
    }

    public override IEnumerable<IfcId> AddOnTo() {
      return Enumerable.Empty<IfcId>();
    }

    /// <summary>
    /// Position contributes the deep hash of what it references and ClothoidConstant contributes
    /// its own value. The add-on list under this IfcId comes last and is null when there is none.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
      Crc32 crc32 = new Crc32();
      crc32.AddDeepHash(Database, Position, addOns);
      crc32.Add(ClothoidConstant);
      // add-on hash
      List<IfcId> selfAddOns = addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> value)
        ? value
        : null;
      crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, selfAddOns, addOns, true));
      return crc32.Inverse;
    }
    /// <summary>
    /// Stops at the first difference, checking in order: type, deep Position, the constant, then
    /// the add-on lists each side keeps under its own IfcId.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
      if (item == null) { return false; }
      if (!(item is IfcClothoid other)) { return false; }
      if (!ImportDeepComparison.DeepEquals(Database, Position, thisAddOns, other.Database, other.Position, itemAddOns)) { return false; }
      if (ClothoidConstant != other.ClothoidConstant) { return false; }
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
