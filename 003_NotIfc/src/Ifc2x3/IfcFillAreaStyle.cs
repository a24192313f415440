/*
 * Models an IFC 2x3 fill area style: a name plus a list of fill style references that may point at
 * entities of several select types. With no GlobalId, it is identified by content, so Spawn reuses
 * an existing equal entity instead of adding a duplicate. Parsing, text output, copying,
 * comparison and hashing follow the same pattern as other entities, and comparison and hashing
 * treat FillStyles as a set.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
  public sealed class IfcFillAreaStyle :
    IfcPresentationStyle, NotIfc.Ifc2x3.IIfcPresentationStyleSelect
  {
    /// <summary>
    /// Ids of the fill styles; ReferencedIfcIds skips an unset entry, a null list and null ids
    /// inside it.
    /// </summary>
    public readonly Entry<ReadOnlyCollection<IfcId>> FillStyles;

    public override IfcClassId ClassId()
    {
      return IfcClassId.IfcFillAreaStyle;
    }

    public IfcFillAreaStyle(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<ReadOnlyCollection<IfcId>> fillStyles_2)
      : this(database, id, name_1, fillStyles_2, ComputeContentHash(name_1, fillStyles_2))
    {
      AddToDatabase();
    }

    /// <summary>
    /// Does not register the object, which lets Spawn build a probe with a null database and a null
    /// id purely for lookup.
    /// </summary>
    private IfcFillAreaStyle(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<ReadOnlyCollection<IfcId>> fillStyles_2, uint contentHash)
      : base(database, id, name_1, contentHash)
    {
      FillStyles = fillStyles_2;
    }

    public static IfcFillAreaStyle Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<ReadOnlyCollection<IfcId>> fillStyles_2)
    {
      var contentHash = ComputeContentHash(name_1, fillStyles_2);
      // ExistingIfcId returns null when no stored entity matches the probe's content.
      var existing = db.ExistingIfcId(new IfcFillAreaStyle(null, IfcId.Null, name_1, fillStyles_2, contentHash));
      if (null != existing)
        return (IfcFillAreaStyle)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
      var r = new IfcFillAreaStyle(db, new IfcId(db.MaxIfcId() + 1), name_1, fillStyles_2, contentHash);
      // The private constructor skips registration, so it is done explicitly here.
      r.AddToDatabase();
      return r;
    }

    /// <summary>
    /// The name comes from data[0], and FillStyles is parsed as a select list using the database.
    /// Any failure logs an error and substitutes a null entry, and the object is still registered.
    /// </summary>
    public static (bool success, IfcBase result) TryFillAreaStyleFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
    {
      bool success = true;

      var s2 = 0 < data.Count ? data[0] : "$";
      if (!ImportIO.TryFromIfcString(s2, out Entry<IfcId> name_1))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcFillAreaStyle " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s2);
        name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      s2 = 1 < data.Count ? data[1] : "$";
      if (!ImportIO.TrySelectFromIfcString(s2, database, out Entry<ReadOnlyCollection<IfcId>> fillStyles_2))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcFillAreaStyle " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + s2);
        fillStyles_2 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }

      IfcBase r = new IfcFillAreaStyle(database, id, name_1, fillStyles_2);
      return (success, r);
    }

    public override string ToString()
    {
      return ImportIO.ToIfcString(IfcId) + "= IFCFILLAREASTYLE("
            + ImportIO.SelectToIfcString(Name, Database) + ","
            + ImportIO.SelectToIfcString(FillStyles, Database) + ");";
    }

    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      foreach (var x in base.ReferencedIfcIds())
        yield return x;
      // Contributes ids only when FillStyles holds a value with a non-null list, skipping null ids
      // inside it.
      if (FillStyles.Data == DataEntry.Value)
      {
        if (null != FillStyles.Value)
        {
          foreach (var x in FillStyles.Value.Where(id => false == id.IsNull))
            yield return x;
        }
      }
    }

    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      var newItemId = IfcId.IfcIdCopy(map);
      var name_1 = Name.IfcIdCopy(map);
      var fillStyles_2 = FillStyles.IfcIdCopy(map);
      new IfcFillAreaStyle(other, newItemId, name_1, fillStyles_2);
    }

    /// <summary>
    /// With no GlobalId or OwnerHistory to compare, data equality is content equality.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
      return this.SameContent(item);
    }

    public override bool SameContent(IIfcBase item)
    {
      if (item == null) return false;
      var item_cc_0_0 = item as IfcFillAreaStyle;
      return (item_cc_0_0 != null)
        && (this.Name == item_cc_0_0.Name)
        && (this.FillStyles.ContentEqualsExpressSet(item_cc_0_0.FillStyles));
    }

    /// <summary>
    /// Hashes the name plus FillStyles as a set, matching SameContent.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<ReadOnlyCollection<IfcId>> fillStyles_2)
    {
      var crc32 = new Crc32();
      crc32.Add(name_1);
      crc32.AddExpressSet(fillStyles_2);
      return crc32.Inverse;
    }

    public override IEnumerable<IfcId> AddOnTo()
    {
      return System.Linq.Enumerable.Empty<IfcId>();
    }

    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      var crc32 = new Crc32();
      crc32.AddDeepHash(Database, Name, addOns);
      crc32.AddDeepHashExpressSet(Database, FillStyles, addOns);
      // The entities registered as add-ons of this one are hashed as a set; a missing entry yields
      // null.
      var x_3 = (null != addOns) && addOns.TryGetValue(IfcId, out List<IfcId> value_3_0) ? value_3_0 : null;
      crc32.Add(Database.DeepHashExpressSet(x_3, addOns, true));
      return crc32.Inverse;
    }

    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null) return false;
      var item_cc_0_0 = item as IfcFillAreaStyle;
      if (null == item_cc_0_0) return false;
      if (!this.Database.DeepEquals(Name, thisAddOns, item_cc_0_0.Database, item_cc_0_0.Name, itemAddOns)) return false;
      if (!this.Database.DeepEqualsExpressSet(FillStyles, thisAddOns, item_cc_0_0.Database, item_cc_0_0.FillStyles, itemAddOns)) return false;
      // Each side looks up its own add-on list by its own IfcId before the set comparison.
      var x_8 = (null != thisAddOns) && thisAddOns.TryGetValue(IfcId, out List<IfcId> value_8_0) ? value_8_0 : null;
      var y_8 = (null != itemAddOns) && itemAddOns.TryGetValue(item_cc_0_0.IfcId, out List<IfcId> value_8_1) ? value_8_1 : null;
      return this.Database.DeepEqualsExpressSet(x_8, thisAddOns, item_cc_0_0.Database, y_8, itemAddOns, true);
    }
  }
}
