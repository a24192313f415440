/*
 * Models a boundary condition entity with a name and three per-area translational stiffness
 * entries, each held as an Entry<IfcId> and stored in an IfcDatabase. Objects come from three
 * paths: parsed attribute strings, Spawn (which reuses a stored object with matching content
 * before creating one), and AddCopyTo (which rebuilds them in another database with remapped ids).
 * ToString writes the attributes back in the same order the parser reads them. The content hash,
 * SameContent, DeepHash and DeepEquals all cover the same four attributes.
 */
using System.Collections.Generic;
using System.Linq;
namespace NotIfc.Ifc4x3Add2
{
public sealed class IfcBoundaryFaceCondition : IfcBoundaryCondition // ENTITY
{
  /// <summary>
  /// Each stiffness entry is read through the SELECT parser, so it holds either another object's id
  /// or a null entry; ReferencedIfcIds reports it only when Data is Value and the id is not null.
  /// </summary>
  public readonly Entry<IfcId> TranslationalStiffnessByAreaX;
  public readonly Entry<IfcId> TranslationalStiffnessByAreaY;
  public readonly Entry<IfcId> TranslationalStiffnessByAreaZ;

  public override IfcClassId ClassId() { return IfcClassId.IfcBoundaryFaceCondition; }
  /// <summary>
  /// Public path for a stored object: the content hash is computed from the attributes, and the
  /// object registers itself in the database once its fields are set.
  /// </summary>
  public IfcBoundaryFaceCondition(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> translationalStiffnessByAreaX_2, Entry<IfcId> translationalStiffnessByAreaY_3, Entry<IfcId> translationalStiffnessByAreaZ_4) : this(database, id, name_1, translationalStiffnessByAreaX_2, translationalStiffnessByAreaY_3, translationalStiffnessByAreaZ_4, ComputeContentHash(name_1, translationalStiffnessByAreaX_2, translationalStiffnessByAreaY_3, translationalStiffnessByAreaZ_4))
  {
    AddToDatabase();
  }
  /// <summary>
  /// Assigns fields without registering, so Spawn can build an unregistered probe with a null
  /// database and a null id.
  /// </summary>
  private IfcBoundaryFaceCondition(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> translationalStiffnessByAreaX_2, Entry<IfcId> translationalStiffnessByAreaY_3, Entry<IfcId> translationalStiffnessByAreaZ_4, uint contentHash) : base(database, id, name_1, contentHash)
  {
    TranslationalStiffnessByAreaX = translationalStiffnessByAreaX_2;
    TranslationalStiffnessByAreaY = translationalStiffnessByAreaY_3;
    TranslationalStiffnessByAreaZ = translationalStiffnessByAreaZ_4;
  }
  public static IfcBoundaryFaceCondition Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcId> translationalStiffnessByAreaX_2, Entry<IfcId> translationalStiffnessByAreaY_3, Entry<IfcId> translationalStiffnessByAreaZ_4)
  {
    var hash = ComputeContentHash(name_1, translationalStiffnessByAreaX_2, translationalStiffnessByAreaY_3, translationalStiffnessByAreaZ_4);
    // The probe carries the precomputed hash and is handed to ExistingIfcId; a null result means
    // no stored match, so a new object is made.
    var existingId = db.ExistingIfcId(new IfcBoundaryFaceCondition(null, IfcId.Null, name_1, translationalStiffnessByAreaX_2, translationalStiffnessByAreaY_3, translationalStiffnessByAreaZ_4, hash));
    if (existingId != null)
    {
      // When several stored objects match, the smallest id is returned: matches with ids 12 and 7
      // give 7.
      return (IfcBoundaryFaceCondition)db.GetObject(new IfcId(existingId.Select(x => x.Id).Min()));
    }
    // A new object takes the id one above the current maximum, e.g. 41 when the largest id is 40,
    // and is registered only after construction.
    var newE = new IfcBoundaryFaceCondition(db, new IfcId(db.MaxIfcId() + 1), name_1, translationalStiffnessByAreaX_2, translationalStiffnessByAreaY_3, translationalStiffnessByAreaZ_4, hash);
    newE.AddToDatabase();
    return newE;
  }
  /// <summary>
  /// Reads positions 0 to 3 of data in attribute order, and any position past the end is read as
  /// "$". A failed parse logs an error, substitutes a null entry and clears ok, but the object is
  /// still built and registered, so callers must check valid.
  /// </summary>
  public static (bool valid, IfcBase e) TryBoundaryFaceConditionFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid qGuid, List<string> data)
  {
    var ok = true;
    string tempIfc;
    tempIfc = 0 < data.Count ? data[0] : "$";
    // Only Name goes through the plain parser without the database; the stiffness entries use the
    // SELECT parser, which is given the database.
    if (!ImportIO.TryFromIfcString(tempIfc, out Entry<IfcId> name_1))
    {
      ok = false;
      Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcBoundaryFaceCondition {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {tempIfc}");
      name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
    }
    tempIfc = 1 < data.Count ? data[1] : "$";
    if (!ImportIO.TrySelectFromIfcString(tempIfc, database, out Entry<IfcId> translationalStiffnessByAreaX_2))
    {
      ok = false;
      Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcBoundaryFaceCondition {ImportIO.ToIfcString(id)} : Cannot parse Entry<SELECT (IfcId)> from {tempIfc}");
      translationalStiffnessByAreaX_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
    }
    tempIfc = 2 < data.Count ? data[2] : "$";
    if (!ImportIO.TrySelectFromIfcString(tempIfc, database, out Entry<IfcId> translationalStiffnessByAreaY_3))
    {
      ok = false;
      Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcBoundaryFaceCondition {ImportIO.ToIfcString(id)} : Cannot parse Entry<SELECT (IfcId)> from {tempIfc}");
      translationalStiffnessByAreaY_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
    }
    tempIfc = 3 < data.Count ? data[3] : "$";
    if (!ImportIO.TrySelectFromIfcString(tempIfc, database, out Entry<IfcId> translationalStiffnessByAreaZ_4))
    {
      ok = false;
      Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcBoundaryFaceCondition {ImportIO.ToIfcString(id)} : Cannot parse Entry<SELECT (IfcId)> from {tempIfc}");
      translationalStiffnessByAreaZ_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
    }
    return (ok, new IfcBoundaryFaceCondition(database, id, name_1, translationalStiffnessByAreaX_2, translationalStiffnessByAreaY_3, translationalStiffnessByAreaZ_4));
  }
  public override string ToString()
  {
    // Emits the id, the entity keyword with an opening parenthesis, the four attributes
    // comma-separated and a closing ");".
    return 
      ImportIO.ToIfcString(IfcId) + "= IFCBOUNDARYFACECONDITION(" +
      ImportIO.SelectToIfcString(Name, Database) + "," +
      ImportIO.SelectToIfcString(TranslationalStiffnessByAreaX, Database) + "," +
      ImportIO.SelectToIfcString(TranslationalStiffnessByAreaY, Database) + "," +
      ImportIO.SelectToIfcString(TranslationalStiffnessByAreaZ, Database) + ");";
  }
  public override IEnumerable<IfcId> ReferencedIfcIds()
  {
    // The base enumeration comes first, then each stiffness id, skipping entries that are not
    // values or whose id is null.
    foreach (var e in base.ReferencedIfcIds()) yield return e;
    if (TranslationalStiffnessByAreaX.Data == DataEntry.Value)
    {
      var id = TranslationalStiffnessByAreaX.Value;
      if (!id.IsNull) yield return TranslationalStiffnessByAreaX.Value;
    }
    if (TranslationalStiffnessByAreaY.Data == DataEntry.Value)
    {
      var id = TranslationalStiffnessByAreaY.Value;
      if (!id.IsNull) yield return TranslationalStiffnessByAreaY.Value;
    }
    if (TranslationalStiffnessByAreaZ.Data == DataEntry.Value)
    {
      var id = TranslationalStiffnessByAreaZ.Value;
      if (!id.IsNull) yield return TranslationalStiffnessByAreaZ.Value;
    }
  }
  public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
  {
    // The object's own id and every referenced id are translated through map before the copy is
    // built.
    var p0 = IfcId.IfcIdCopy(map);
    var p1 = Name.IfcIdCopy(map);
    var p2 = TranslationalStiffnessByAreaX.IfcIdCopy(map);
    var p3 = TranslationalStiffnessByAreaY.IfcIdCopy(map);
    var p4 = TranslationalStiffnessByAreaZ.IfcIdCopy(map);
    // The new object is not kept, because the public constructor registers it in other, which is
    // what places the copy there.
    new IfcBoundaryFaceCondition(other, p0, p1, p2, p3, p4);
  }
  public override bool SameData(IIfcBase item)
  {
    // Shallow equality is the same as SameContent: fields compared with ==, while DeepEquals is
    // the comparison that passes each side's database.
    return SameContent(item);
  }
  public override bool SameContent(IIfcBase item)
  {
    // No class id check is needed here because the class is sealed, so the type test matches only
    // this class.
    return
      item != null &&
      item is IfcBoundaryFaceCondition eOther &&
      // attributes true
      this.Name == eOther.Name &&
      this.TranslationalStiffnessByAreaX == eOther.TranslationalStiffnessByAreaX &&
      this.TranslationalStiffnessByAreaY == eOther.TranslationalStiffnessByAreaY &&
      this.TranslationalStiffnessByAreaZ == eOther.TranslationalStiffnessByAreaZ;
    // add-ons true
  }
  /// <summary>
  /// Feeds the attributes into the CRC in declaration order; reordering these calls changes every
  /// hash, and the inputs must stay in step with SameContent so equal content hashes alike.
  /// </summary>
  private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> translationalStiffnessByAreaX_2, Entry<IfcId> translationalStiffnessByAreaY_3, Entry<IfcId> translationalStiffnessByAreaZ_4)
  {
    var crc32 = new Obtevia.Crc32();
    crc32.Add(name_1);
    crc32.Add(translationalStiffnessByAreaX_2);
    crc32.Add(translationalStiffnessByAreaY_3);
    crc32.Add(translationalStiffnessByAreaZ_4);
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
    ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage)Database, TranslationalStiffnessByAreaX, addOns);
    ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage)Database, TranslationalStiffnessByAreaY, addOns);
    ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage)Database, TranslationalStiffnessByAreaZ, addOns);
    // The add-on list stored under this object's id is null when the dictionary is null or has no
    // entry, and is folded in through DeepHashExpressSet.
    var AddOn_0 = addOns != null && addOns.TryGetValue(IfcId, out var l1) ? l1 : null;
    crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, AddOn_0, addOns, true));
    return crc32.Inverse;
  }
  public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn)
  {
    // Checks stop at the first difference; add-ons are compared last, each side looked up by its
    // own id in its own dictionary.
    if (item == null) return false;
    if (!(item is IfcBoundaryFaceCondition i)) return false;
    // attributes true
    if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Name, thisAddOns, (IfcDataStorage)i.Database, i.Name, itemAddOns)) return false;
    if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, TranslationalStiffnessByAreaX, thisAddOns, (IfcDataStorage)i.Database, i.TranslationalStiffnessByAreaX, itemAddOns)) return false;
    if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, TranslationalStiffnessByAreaY, thisAddOns, (IfcDataStorage)i.Database, i.TranslationalStiffnessByAreaY, itemAddOns)) return false;
    if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, TranslationalStiffnessByAreaZ, thisAddOns, (IfcDataStorage)i.Database, i.TranslationalStiffnessByAreaZ, itemAddOns)) return false;
    // add-ons true
    var AddOn_i_0 = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var j2_d) ? j2_d : null;
    var AddOn_i_1 = itemAddOns != null && itemAddOns.TryGetValue(i.IfcId, out var j2) ? j2 : null;
    return SharedDeepComparison.DeepEqualsExpressSet(Database, AddOn_i_0, thisAddOns, i.Database, AddOn_i_1, itemAddOns, true);
  }
}
}
