/*
 * Models a boundary condition entity with a name plus three translational and three rotational
 * stiffness entries, each an Entry<IfcId> stored in an IfcDatabase. Objects come from three paths:
 * parsed attribute strings, Spawn (which reuses the lowest-id stored object with matching
 * content), and AddCopyTo (which rebuilds them in another database with remapped ids). The class
 * can be derived from through its protected constructor, so its equality checks also compare class
 * ids to keep derived objects apart. The content hash, SameContent, DeepHash and DeepEquals cover
 * the same seven attributes in the same order.
 */
using System.Collections.Generic;
using System.Linq;
namespace NotIfc.Ifc4x3Add2
{
public class IfcBoundaryNodeCondition : IfcBoundaryCondition // ENTITY
{
  /// <summary>
  /// Every stiffness entry is parsed as a SELECT and holds either a referenced id or a null entry;
  /// only Value entries with non-null ids are reported by ReferencedIfcIds.
  /// </summary>
  public readonly Entry<IfcId> TranslationalStiffnessX;
  public readonly Entry<IfcId> TranslationalStiffnessY;
  public readonly Entry<IfcId> TranslationalStiffnessZ;
  public readonly Entry<IfcId> RotationalStiffnessX;
  public readonly Entry<IfcId> RotationalStiffnessY;
  public readonly Entry<IfcId> RotationalStiffnessZ;

  /// <summary>
  /// SameContent and DeepEquals compare against this value, so a derived instance counts as equal
  /// only if its ClassId returns the same value.
  /// </summary>
  public override IfcClassId ClassId() { return IfcClassId.IfcBoundaryNodeCondition; }
  /// <summary>
  /// Computes the content hash from the seven attributes and registers the object once every field
  /// is set.
  /// </summary>
  public IfcBoundaryNodeCondition(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> translationalStiffnessX_2, Entry<IfcId> translationalStiffnessY_3, Entry<IfcId> translationalStiffnessZ_4, Entry<IfcId> rotationalStiffnessX_5, Entry<IfcId> rotationalStiffnessY_6, Entry<IfcId> rotationalStiffnessZ_7) : this(database, id, name_1, translationalStiffnessX_2, translationalStiffnessY_3, translationalStiffnessZ_4, rotationalStiffnessX_5, rotationalStiffnessY_6, rotationalStiffnessZ_7, ComputeContentHash(name_1, translationalStiffnessX_2, translationalStiffnessY_3, translationalStiffnessZ_4, rotationalStiffnessX_5, rotationalStiffnessY_6, rotationalStiffnessZ_7))
  {
    AddToDatabase();
  }
  /// <summary>
  /// Protected so derived types can chain to it; it assigns fields without registering, which lets
  /// Spawn build an unregistered probe.
  /// </summary>
  protected IfcBoundaryNodeCondition(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> translationalStiffnessX_2, Entry<IfcId> translationalStiffnessY_3, Entry<IfcId> translationalStiffnessZ_4, Entry<IfcId> rotationalStiffnessX_5, Entry<IfcId> rotationalStiffnessY_6, Entry<IfcId> rotationalStiffnessZ_7, uint contentHash) : base(database, id, name_1, contentHash)
  {
    TranslationalStiffnessX = translationalStiffnessX_2;
    TranslationalStiffnessY = translationalStiffnessY_3;
    TranslationalStiffnessZ = translationalStiffnessZ_4;
    RotationalStiffnessX = rotationalStiffnessX_5;
    RotationalStiffnessY = rotationalStiffnessY_6;
    RotationalStiffnessZ = rotationalStiffnessZ_7;
  }
  public static IfcBoundaryNodeCondition Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcId> translationalStiffnessX_2, Entry<IfcId> translationalStiffnessY_3, Entry<IfcId> translationalStiffnessZ_4, Entry<IfcId> rotationalStiffnessX_5, Entry<IfcId> rotationalStiffnessY_6, Entry<IfcId> rotationalStiffnessZ_7)
  {
    var hash = ComputeContentHash(name_1, translationalStiffnessX_2, translationalStiffnessY_3, translationalStiffnessZ_4, rotationalStiffnessX_5, rotationalStiffnessY_6, rotationalStiffnessZ_7);
    // The probe has a null database and a null id and carries the precomputed hash; a null result
    // from ExistingIfcId means no stored match.
    var existingId = db.ExistingIfcId(new IfcBoundaryNodeCondition(null, IfcId.Null, name_1, translationalStiffnessX_2, translationalStiffnessY_3, translationalStiffnessZ_4, rotationalStiffnessX_5, rotationalStiffnessY_6, rotationalStiffnessZ_7, hash));
    if (existingId != null)
    {
      // Among several matches the smallest id wins, so ids 30 and 18 give 18; the cast assumes the
      // object under that id is of this type.
      return (IfcBoundaryNodeCondition)db.GetObject(new IfcId(existingId.Select(x => x.Id).Min()));
    }
    // A new object gets the id after the current maximum, e.g. 101 when 100 is the largest, and is
    // registered only once fully constructed.
    var newE = new IfcBoundaryNodeCondition(db, new IfcId(db.MaxIfcId() + 1), name_1, translationalStiffnessX_2, translationalStiffnessY_3, translationalStiffnessZ_4, rotationalStiffnessX_5, rotationalStiffnessY_6, rotationalStiffnessZ_7, hash);
    newE.AddToDatabase();
    return newE;
  }
  /// <summary>
  /// Reads data positions 0 to 6 in attribute order, treating any position past the end as "$", so
  /// a list of four strings still yields seven attributes. Each failed parse logs an error naming
  /// the id and the text, substitutes a null entry and clears ok. The object is built and
  /// registered in every case, so callers must check valid.
  /// </summary>
  public static (bool valid, IfcBase e) TryBoundaryNodeConditionFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid qGuid, List<string> data)
  {
    var ok = true;
    string tempIfc;
    tempIfc = 0 < data.Count ? data[0] : "$";
    // Only Name uses the plain parser; the six stiffness entries use the SELECT parser with the
    // database.
    if (!ImportIO.TryFromIfcString(tempIfc, out Entry<IfcId> name_1))
    {
      ok = false;
      Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcBoundaryNodeCondition {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {tempIfc}");
      name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
    }
    tempIfc = 1 < data.Count ? data[1] : "$";
    if (!ImportIO.TrySelectFromIfcString(tempIfc, database, out Entry<IfcId> translationalStiffnessX_2))
    {
      ok = false;
      Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcBoundaryNodeCondition {ImportIO.ToIfcString(id)} : Cannot parse Entry<SELECT (IfcId)> from {tempIfc}");
      translationalStiffnessX_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
    }
    tempIfc = 2 < data.Count ? data[2] : "$";
    if (!ImportIO.TrySelectFromIfcString(tempIfc, database, out Entry<IfcId> translationalStiffnessY_3))
    {
      ok = false;
      Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcBoundaryNodeCondition {ImportIO.ToIfcString(id)} : Cannot parse Entry<SELECT (IfcId)> from {tempIfc}");
      translationalStiffnessY_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
    }
    tempIfc = 3 < data.Count ? data[3] : "$";
    if (!ImportIO.TrySelectFromIfcString(tempIfc, database, out Entry<IfcId> translationalStiffnessZ_4))
    {
      ok = false;
      Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcBoundaryNodeCondition {ImportIO.ToIfcString(id)} : Cannot parse Entry<SELECT (IfcId)> from {tempIfc}");
      translationalStiffnessZ_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
    }
    tempIfc = 4 < data.Count ? data[4] : "$";
    if (!ImportIO.TrySelectFromIfcString(tempIfc, database, out Entry<IfcId> rotationalStiffnessX_5))
    {
      ok = false;
      Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcBoundaryNodeCondition {ImportIO.ToIfcString(id)} : Cannot parse Entry<SELECT (IfcId)> from {tempIfc}");
      rotationalStiffnessX_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
    }
    tempIfc = 5 < data.Count ? data[5] : "$";
    if (!ImportIO.TrySelectFromIfcString(tempIfc, database, out Entry<IfcId> rotationalStiffnessY_6))
    {
      ok = false;
      Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcBoundaryNodeCondition {ImportIO.ToIfcString(id)} : Cannot parse Entry<SELECT (IfcId)> from {tempIfc}");
      rotationalStiffnessY_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
    }
    tempIfc = 6 < data.Count ? data[6] : "$";
    if (!ImportIO.TrySelectFromIfcString(tempIfc, database, out Entry<IfcId> rotationalStiffnessZ_7))
    {
      ok = false;
      Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcBoundaryNodeCondition {ImportIO.ToIfcString(id)} : Cannot parse Entry<SELECT (IfcId)> from {tempIfc}");
      rotationalStiffnessZ_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
    }
    return (ok, new IfcBoundaryNodeCondition(database, id, name_1, translationalStiffnessX_2, translationalStiffnessY_3, translationalStiffnessZ_4, rotationalStiffnessX_5, rotationalStiffnessY_6, rotationalStiffnessZ_7));
  }
  public override string ToString()
  {
    // Writes the id, the entity keyword and all seven attributes comma-separated in the order the
    // parser reads them.
    return 
      ImportIO.ToIfcString(IfcId) + "= IFCBOUNDARYNODECONDITION(" +
      ImportIO.SelectToIfcString(Name, Database) + "," +
      ImportIO.SelectToIfcString(TranslationalStiffnessX, Database) + "," +
      ImportIO.SelectToIfcString(TranslationalStiffnessY, Database) + "," +
      ImportIO.SelectToIfcString(TranslationalStiffnessZ, Database) + "," +
      ImportIO.SelectToIfcString(RotationalStiffnessX, Database) + "," +
      ImportIO.SelectToIfcString(RotationalStiffnessY, Database) + "," +
      ImportIO.SelectToIfcString(RotationalStiffnessZ, Database) + ");";
  }
  public override IEnumerable<IfcId> ReferencedIfcIds()
  {
    // Base ids are yielded first, then translational X, Y and Z, then rotational X, Y and Z, each
    // only if it holds a value with a non-null id.
    foreach (var e in base.ReferencedIfcIds()) yield return e;
    if (TranslationalStiffnessX.Data == DataEntry.Value)
    {
      var id = TranslationalStiffnessX.Value;
      if (!id.IsNull) yield return TranslationalStiffnessX.Value;
    }
    if (TranslationalStiffnessY.Data == DataEntry.Value)
    {
      var id = TranslationalStiffnessY.Value;
      if (!id.IsNull) yield return TranslationalStiffnessY.Value;
    }
    if (TranslationalStiffnessZ.Data == DataEntry.Value)
    {
      var id = TranslationalStiffnessZ.Value;
      if (!id.IsNull) yield return TranslationalStiffnessZ.Value;
    }
    if (RotationalStiffnessX.Data == DataEntry.Value)
    {
      var id = RotationalStiffnessX.Value;
      if (!id.IsNull) yield return RotationalStiffnessX.Value;
    }
    if (RotationalStiffnessY.Data == DataEntry.Value)
    {
      var id = RotationalStiffnessY.Value;
      if (!id.IsNull) yield return RotationalStiffnessY.Value;
    }
    if (RotationalStiffnessZ.Data == DataEntry.Value)
    {
      var id = RotationalStiffnessZ.Value;
      if (!id.IsNull) yield return RotationalStiffnessZ.Value;
    }
  }
  public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
  {
    // The object's own id and all referenced ids are translated through map, so references in the
    // copy point at the ids used in other.
    var p0 = IfcId.IfcIdCopy(map);
    var p1 = Name.IfcIdCopy(map);
    var p2 = TranslationalStiffnessX.IfcIdCopy(map);
    var p3 = TranslationalStiffnessY.IfcIdCopy(map);
    var p4 = TranslationalStiffnessZ.IfcIdCopy(map);
    var p5 = RotationalStiffnessX.IfcIdCopy(map);
    var p6 = RotationalStiffnessY.IfcIdCopy(map);
    var p7 = RotationalStiffnessZ.IfcIdCopy(map);
    // Nothing is returned: the public constructor registers the copy in other, and that
    // registration is the whole effect.
    new IfcBoundaryNodeCondition(other, p0, p1, p2, p3, p4, p5, p6, p7);
  }
  public override bool SameData(IIfcBase item)
  {
    // Shallow equality is the same as SameContent: fields compared with ==, while DeepEquals is
    // the comparison that passes each side's database.
    return SameContent(item);
  }
  public override bool SameContent(IIfcBase item)
  {
    // The type test also accepts derived instances, so the ClassId comparison rejects any object
    // whose ClassId differs from this class's, even when all seven fields agree.
    return
      item != null &&
      item is IfcBoundaryNodeCondition eOther &&
      // attributes true
      IfcClassId.IfcBoundaryNodeCondition == eOther.ClassId() &&
      this.Name == eOther.Name &&
      this.TranslationalStiffnessX == eOther.TranslationalStiffnessX &&
      this.TranslationalStiffnessY == eOther.TranslationalStiffnessY &&
      this.TranslationalStiffnessZ == eOther.TranslationalStiffnessZ &&
      this.RotationalStiffnessX == eOther.RotationalStiffnessX &&
      this.RotationalStiffnessY == eOther.RotationalStiffnessY &&
      this.RotationalStiffnessZ == eOther.RotationalStiffnessZ;
    // add-ons true
  }
  private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> translationalStiffnessX_2, Entry<IfcId> translationalStiffnessY_3, Entry<IfcId> translationalStiffnessZ_4, Entry<IfcId> rotationalStiffnessX_5, Entry<IfcId> rotationalStiffnessY_6, Entry<IfcId> rotationalStiffnessZ_7)
  {
    // Attributes go into the CRC in declaration order. Reordering or dropping one changes the hash
    // that Spawn passes in its probe, and the inputs must stay in step with SameContent so equal
    // content hashes alike.
    var crc32 = new Obtevia.Crc32();
    crc32.Add(name_1);
    crc32.Add(translationalStiffnessX_2);
    crc32.Add(translationalStiffnessY_3);
    crc32.Add(translationalStiffnessZ_4);
    crc32.Add(rotationalStiffnessX_5);
    crc32.Add(rotationalStiffnessY_6);
    crc32.Add(rotationalStiffnessZ_7);
    return crc32.Inverse;
  }
  public override IEnumerable<IfcId> AddOnTo()
  {
    // This entity declares no other object it is an add-on to.
    return Enumerable.Empty<IfcId>();
  }
  public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn)
  {
    var crc32 = new Obtevia.Crc32();
    // Attributes are hashed in the same order DeepEquals compares them, so deep-equal objects give
    // equal hashes.
    ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage)Database, Name, addOns);
    ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage)Database, TranslationalStiffnessX, addOns);
    ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage)Database, TranslationalStiffnessY, addOns);
    ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage)Database, TranslationalStiffnessZ, addOns);
    ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage)Database, RotationalStiffnessX, addOns);
    ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage)Database, RotationalStiffnessY, addOns);
    ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage)Database, RotationalStiffnessZ, addOns);
    // The add-on list under this object's id is null when the dictionary is null or has no entry,
    // and is folded in through DeepHashExpressSet.
    var AddOn_0 = addOns != null && addOns.TryGetValue(IfcId, out var l1) ? l1 : null;
    crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, AddOn_0, addOns, true));
    return crc32.Inverse;
  }
  public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn)
  {
    if (item == null) return false;
    if (!(item is IfcBoundaryNodeCondition i)) return false;
    // Same ClassId guard as SameContent, rejecting derived instances whose ClassId differs before
    // any attribute is compared.
    if (IfcClassId.IfcBoundaryNodeCondition != i.ClassId()) return false;
    // attributes true
    if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Name, thisAddOns, (IfcDataStorage)i.Database, i.Name, itemAddOns)) return false;
    // Returns false at the first attribute that differs, with each side resolved in its own
    // database.
    if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, TranslationalStiffnessX, thisAddOns, (IfcDataStorage)i.Database, i.TranslationalStiffnessX, itemAddOns)) return false;
    if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, TranslationalStiffnessY, thisAddOns, (IfcDataStorage)i.Database, i.TranslationalStiffnessY, itemAddOns)) return false;
    if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, TranslationalStiffnessZ, thisAddOns, (IfcDataStorage)i.Database, i.TranslationalStiffnessZ, itemAddOns)) return false;
    if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, RotationalStiffnessX, thisAddOns, (IfcDataStorage)i.Database, i.RotationalStiffnessX, itemAddOns)) return false;
    if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, RotationalStiffnessY, thisAddOns, (IfcDataStorage)i.Database, i.RotationalStiffnessY, itemAddOns)) return false;
    if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, RotationalStiffnessZ, thisAddOns, (IfcDataStorage)i.Database, i.RotationalStiffnessZ, itemAddOns)) return false;
    // add-ons true
    var AddOn_i_0 = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var j2_d) ? j2_d : null;
    // Each side's add-ons are looked up by its own id in its own dictionary and compared last,
    // through DeepEqualsExpressSet.
    var AddOn_i_1 = itemAddOns != null && itemAddOns.TryGetValue(i.IfcId, out var j2) ? j2 : null;
    return SharedDeepComparison.DeepEqualsExpressSet(Database, AddOn_i_0, thisAddOns, i.Database, AddOn_i_1, itemAddOns, true);
  }
}
}
