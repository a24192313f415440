/*
 * Models a grid entity with three lists of axis references (U, V, W) and a grid type, on top of
 * the positioning-element fields it inherits from its base class. A grid can be created in three
 * ways: Spawn makes a new grid with a fresh id, TryGridFromIfcString builds one from a parsed text
 * record, and AddCopyTo makes a copy in another database. All three end in the public constructor,
 * which hashes the content fields and registers the object. ToString writes the record back as
 * text. SameData/SameContent compare the stored values directly, while DeepHash/DeepEquals also
 * follow the references into the database.
 */
using Obtevia;

using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;

namespace NotIfc.Ifc4x3Add2
{
  /// <summary>
  /// The debugger shows only the entity id, so inspecting a grid does not expand its axis lists.
  /// </summary>
  [DebuggerDisplay("{IfcId}")]
  public sealed class IfcGrid : IfcPositioningElement
  {
    #region Attributes
    /// <summary>
    /// Each axis list is a collection of ids wrapped in an Entry whose Data says whether a value is
    /// present; ReferencedIfcIds and the inverse lookups on IfcGridAxis check Data == Value and a
    /// non-null Value before reading the ids.
    /// </summary>
    public readonly Entry<ReadOnlyCollection<IfcId>> UAxes;
    public readonly Entry<ReadOnlyCollection<IfcId>> VAxes;
    public readonly Entry<ReadOnlyCollection<IfcId>> WAxes;
    /// <summary>
    /// If this attribute cannot be parsed, it becomes a Null entry holding IfcGridTypeEnum.NULL.
    /// </summary>
    public readonly Entry<IfcGridTypeEnum> PredefinedType;
    #endregion

    #region IfcBase implementations
    /// <summary>
    /// Lets code that works on IfcBase pick out grids, as the inverse lookups on IfcGridAxis do
    /// with GetAllEntitiesOfType(IfcClassId.IfcGrid).
    /// </summary>
    public override IfcClassId ClassId() { return IfcClassId.IfcGrid; }

    /// <summary>
    /// The content hash is computed from the attributes before the private constructor stores them,
    /// and the body then registers the object, so every caller of this constructor adds the grid to
    /// the given database.
    /// </summary>
    public IfcGrid(IfcDatabase database, IfcId id,
      QGuid globalId_1,
      Entry<IfcId> ownerHistory_2,
      Entry<IfcId> name_3,
      Entry<IfcId> description_4,
      Entry<IfcId> objectType_5,
      Entry<IfcId> objectPlacement_6,
      Entry<IfcId> representation_7,
      Entry<ReadOnlyCollection<IfcId>> uAxes_8,
      Entry<ReadOnlyCollection<IfcId>> vAxes_9,
      Entry<ReadOnlyCollection<IfcId>> wAxes_10,
      Entry<IfcGridTypeEnum> predefinedType_11)
      : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, uAxes_8, vAxes_9, wAxes_10, predefinedType_11,
        ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, uAxes_8, vAxes_9, wAxes_10, predefinedType_11))
    {
      // Runs only after the private constructor has set every field, so the object is complete
      // when it is added.
      AddToDatabase();
    }

    /// <summary>
    /// Stores fields and does not register. The hash passed in leaves out GlobalId and
    /// OwnerHistory, the same fields that SameContent leaves out.
    /// </summary>
    private IfcGrid(IfcDatabase database, IfcId id,
      QGuid globalId_1,
      Entry<IfcId> ownerHistory_2,
      Entry<IfcId> name_3,
      Entry<IfcId> description_4,
      Entry<IfcId> objectType_5,
      Entry<IfcId> objectPlacement_6,
      Entry<IfcId> representation_7,
      Entry<ReadOnlyCollection<IfcId>> uAxes_8,
      Entry<ReadOnlyCollection<IfcId>> vAxes_9,
      Entry<ReadOnlyCollection<IfcId>> wAxes_10,
      Entry<IfcGridTypeEnum> predefinedType_11,
      UInt32 contentHash)
      : base(database, id,
        globalId_1,
        ownerHistory_2,
        name_3,
        description_4,
        objectType_5,
        objectPlacement_6,
        representation_7, contentHash)
    {
      this.UAxes = uAxes_8;
      this.VAxes = vAxes_9;
      this.WAxes = wAxes_10;
      this.PredefinedType = predefinedType_11;
    }

    /// <summary>
    /// Creates a new grid with the next id after the current maximum, as long as the GlobalId is
    /// not already used. For example, if MaxIfcId() returns 41, the grid gets id 42.
    /// </summary>
    public static IfcGrid Spawn(IfcDatabase db,
      QGuid globalId_1,
      Entry<IfcId> ownerHistory_2,
      Entry<IfcId> name_3,
      Entry<IfcId> description_4,
      Entry<IfcId> objectType_5,
      Entry<IfcId> objectPlacement_6,
      Entry<IfcId> representation_7,
      Entry<ReadOnlyCollection<IfcId>> uAxes_8,
      Entry<ReadOnlyCollection<IfcId>> vAxes_9,
      Entry<ReadOnlyCollection<IfcId>> wAxes_10,
      Entry<IfcGridTypeEnum> predefinedType_11)
    {
      // A duplicate GlobalId throws an exception instead of returning the existing grid, whereas
      // IfcGridAxis.Spawn reuses a matching axis.
      if (db.GetIfcIdForGuid(globalId_1).HasValue)
      {
        throw new Exception("IfcGrid.Spawn : database already contains guid " + globalId_1.IfcGuid);
      }
      return new IfcGrid(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, uAxes_8, vAxes_9, wAxes_10, predefinedType_11);
    }

    /// <summary>
    /// Builds a grid from the split fields of a text record. Index 0 is not read here; the GlobalId
    /// arrives as globalId_1, and fields 1 to 10 map to the other attributes in order. A field that
    /// fails to parse is logged and replaced by a Null entry, and parsing carries on. The grid is
    /// therefore still created and registered, and the returned flag reports false.
    /// </summary>
    public static (bool, IfcBase) TryGridFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<String> data)
    {
      String s;
      Boolean success = true;
      // Missing trailing fields are parsed as "$". For example, with data.Count == 7, indexes 7 to
      // 10 all read "$".
      s = 1 < data.Count ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcGrid " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
        ownerHistory = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = 2 < data.Count ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcGrid " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
        name = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = 3 < data.Count ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcGrid " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
        description = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = 4 < data.Count ? data[4] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectType))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcGrid " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
        objectType = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = 5 < data.Count ? data[5] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectPlacement))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcGrid " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
        objectPlacement = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = 6 < data.Count ? data[6] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> representation))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcGrid " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
        representation = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = 7 < data.Count ? data[7] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> uAxes))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcGrid " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
        // An axis list that cannot be parsed becomes a Null entry holding an empty collection, not
        // a null reference.
        uAxes = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      s = 8 < data.Count ? data[8] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> vAxes))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcGrid " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
        vAxes = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      s = 9 < data.Count ? data[9] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> wAxes))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcGrid " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
        wAxes = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      s = 10 < data.Count ? data[10] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcGridTypeEnum> predefinedType))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcGrid " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcGridTypeEnum> from " + s);
        predefinedType = new Entry<IfcGridTypeEnum>(DataEntry.Null, IfcGridTypeEnum.NULL);
      }
      // The grid is built even when success is false, and the public constructor registers it in
      // the database either way.
      return (success, new IfcGrid(database, id, globalId_1, ownerHistory, name, description, objectType, objectPlacement, representation, uAxes, vAxes, wAxes, predefinedType));
    }

    /// <summary>
    /// Writes the attributes in the same order that TryGridFromIfcString reads them. Name,
    /// Description and ObjectType go through SelectToIfcString together with the Database; the
    /// other fields go through ToIfcString.
    /// </summary>
    public override String ToString()
    {
      return
        ImportIO.ToIfcString(IfcId) + "= IFCGRID(" +
        global::ImportIO.ToIfcString(GlobalId) + "," +
        ImportIO.ToIfcString(OwnerHistory) + "," +
        ImportIO.SelectToIfcString(Name, Database) + "," +
        ImportIO.SelectToIfcString(Description, Database) + "," +
        ImportIO.SelectToIfcString(ObjectType, Database) + "," +
        ImportIO.ToIfcString(ObjectPlacement) + "," +
        ImportIO.ToIfcString(Representation) + "," +
        ImportIO.ToIfcString(UAxes) + "," +
        ImportIO.ToIfcString(VAxes) + "," +
        ImportIO.ToIfcString(WAxes) + "," +
        ImportIO.ToIfcString(PredefinedType) + ");";
    }

    /// <summary>
    /// Yields the base class references first, then the ids from each axis list that holds a value,
    /// skipping null ids. Ids are not deduplicated, so an axis listed in both UAxes and VAxes is
    /// yielded twice.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      foreach (var i in base.ReferencedIfcIds()) { yield return i; };
      if (UAxes.Data == DataEntry.Value && UAxes.Value != null)
      {
        foreach (var i in UAxes.Value.Where(id => !id.IsNull)) { yield return i; };
      }
      if (VAxes.Data == DataEntry.Value && VAxes.Value != null)
      {
        foreach (var i in VAxes.Value.Where(id => !id.IsNull)) { yield return i; };
      }
      if (WAxes.Data == DataEntry.Value && WAxes.Value != null)
      {
        foreach (var i in WAxes.Value.Where(id => !id.IsNull)) { yield return i; };
      }
    }

    /// <summary>
    /// Rebuilds this grid in another database with every id field translated through map. GlobalId
    /// and PredefinedType hold no ids and are passed unchanged. The new object registers itself in
    /// other through the public constructor and is not returned.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      var otherId = IfcId.IfcIdCopy(map);
      var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
      var name_3 = Name.IfcIdCopy(map);
      var description_4 = Description.IfcIdCopy(map);
      var objectType_5 = ObjectType.IfcIdCopy(map);
      var objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
      var representation_7 = Representation.IfcIdCopy(map);
      var uAxes_8 = UAxes.IfcIdCopy(map);
      var vAxes_9 = VAxes.IfcIdCopy(map);
      var wAxes_10 = WAxes.IfcIdCopy(map);
      new IfcGrid(other, otherId, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, uAxes_8, vAxes_9, wAxes_10, PredefinedType);
    }

    /// <summary>
    /// Checks full identity: GlobalId and OwnerHistory must match, and then the remaining
    /// attributes are compared by SameContent.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
      if (item != null && item is IfcGrid t && GlobalId == t.GlobalId && OwnerHistory == t.OwnerHistory)
      {
        return SameContent(t);
      }
      return false;
    }

    /// <summary>
    /// Compares every attribute except GlobalId and OwnerHistory, the same set that
    /// ComputeContentHash covers. The axis lists use ContentEquals rather than ==.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
      if (item != null && item is IfcGrid t
        && Name == t.Name
        && Description == t.Description
        && ObjectType == t.ObjectType
        && ObjectPlacement == t.ObjectPlacement
        && Representation == t.Representation
        && UAxes.ContentEquals(t.UAxes)
        && VAxes.ContentEquals(t.VAxes)
        && WAxes.ContentEquals(t.WAxes)
        && PredefinedType == t.PredefinedType)
      {
        return true;
      }
      return false;
    }

    /// <summary>
    /// Computes a CRC32 over the content attributes in their declared order.
    /// </summary>
    private static UInt32 ComputeContentHash(Entry<IfcId> name_3,
      Entry<IfcId> description_4,
      Entry<IfcId> objectType_5,
      Entry<IfcId> objectPlacement_6,
      Entry<IfcId> representation_7,
      Entry<ReadOnlyCollection<IfcId>> uAxes_8,
      Entry<ReadOnlyCollection<IfcId>> vAxes_9,
      Entry<ReadOnlyCollection<IfcId>> wAxes_10,
      Entry<IfcGridTypeEnum> predefinedType_11)
    {
      var crc = new Crc32();
      ImportIO.Add(crc, name_3);
      ImportIO.Add(crc, description_4);
      ImportIO.Add(crc, objectType_5);
      ImportIO.Add(crc, objectPlacement_6);
      ImportIO.Add(crc, representation_7);
      ImportExtensions.Add(crc, uAxes_8);
      ImportExtensions.Add(crc, vAxes_9);
      ImportExtensions.Add(crc, wAxes_10);
      // The presence byte is added in every case and the value byte only when the type is set, so
      // an unset entry and a set one always feed different bytes.
      crc.Add((Byte)predefinedType_11.Data);
      if (predefinedType_11.Data == DataEntry.Value)
      {
        crc.Add((Byte)predefinedType_11.Value);
      }
      return crc.Inverse;
    }
    #endregion
    #region IIfcAddOnProvider
    public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
    #endregion
    #region IIfcDeepComparison
    /// <summary>
    /// Computes a hash that follows references. Each reference-valued attribute is hashed through
    /// AddDeepHash with the add-on map, the type adds its presence and value bytes as in
    /// ComputeContentHash, and the add-ons listed under this grid's id are folded in last. GlobalId
    /// and OwnerHistory are left out.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, Boolean callAsAddOn)
    {
      var crc = new Crc32();
      ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, ObjectType, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, ObjectPlacement, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, Representation, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, UAxes, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, VAxes, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, WAxes, addOns);
      crc.Add((byte)PredefinedType.Data);
      if (PredefinedType.Data == DataEntry.Value)
      {
        crc.Add((byte)PredefinedType.Value);
      }
      // If addOns is null or has no entry for this id, null is passed to DeepHashExpressSet.
      List<IfcId> addOnList = addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> found) ? found : null;
      crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnList, addOns, true));
      return crc.Inverse;
    }

    /// <summary>
    /// Compares attributes in the same order as DeepHash and returns false at the first mismatch.
    /// Each side's references are resolved in its own Database with its own add-on map, so the two
    /// grids may live in different databases. The add-on sets are compared last.
    /// </summary>
    public override Boolean DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, Boolean callAsAddOn)
    {
      if (item == null)
      {
        return false;
      }
      var t = item as IfcGrid;
      if (t == null)
      {
        return false;
      }
      if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, t.Database, t.Name, itemAddOns))
      {
        return false;
      }
      if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, t.Database, t.Description, itemAddOns))
      {
        return false;
      }
      if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, t.Database, t.ObjectType, itemAddOns))
      {
        return false;
      }
      if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, t.Database, t.ObjectPlacement, itemAddOns))
      {
        return false;
      }
      if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, t.Database, t.Representation, itemAddOns))
      {
        return false;
      }
      if (!ImportDeepComparison.DeepEquals(Database, UAxes, thisAddOns, t.Database, t.UAxes, itemAddOns))
      {
        return false;
      }
      if (!ImportDeepComparison.DeepEquals(Database, VAxes, thisAddOns, t.Database, t.VAxes, itemAddOns))
      {
        return false;
      }
      if (!ImportDeepComparison.DeepEquals(Database, WAxes, thisAddOns, t.Database, t.WAxes, itemAddOns))
      {
        return false;
      }
      // The grid type holds no reference, so plain equality of the two entries is used here.
      if (PredefinedType != t.PredefinedType)
      {
        return false;
      }
      List<IfcId> thisAddOnList = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> thisFound) ? thisFound : null;
      List<IfcId> itemAddOnList = itemAddOns != null && itemAddOns.TryGetValue(t.IfcId, out List<IfcId> itemFound) ? itemFound : null;
      return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnList, thisAddOns, t.Database, itemAddOnList, itemAddOns, true);
    }
    #endregion
  }
}
