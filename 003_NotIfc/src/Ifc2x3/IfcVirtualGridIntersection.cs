/*
 * Models a grid intersection that holds a list of axis references and a list of offset distances.
 * It can be built from parsed text, written back, copied between databases, and compared or
 * hashed. Stored instances come from the public constructor or from Spawn, and both call
 * AddToDatabase. The private constructor only fills fields, which lets Spawn build an unstored
 * probe for its duplicate lookup. A CRC32 content hash over both entries is computed before
 * construction and passed to the base class. Deep hashing and deep equality follow the axis
 * references through the database and fold in any add-ons registered under this entity's id.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc2x3
{
  public sealed class IfcVirtualGridIntersection : IfcBase
  {
    public override IfcClassId ClassId() { return IfcClassId.IfcVirtualGridIntersection; }

    /// <summary>
    /// Computes the content hash from both entries, then registers the new instance in its
    /// database, so callers must not add it again.
    /// </summary>
    public IfcVirtualGridIntersection(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> intersectingAxes_1, Entry<ReadOnlyCollection<double>> offsetDistances_2)
    : this(database, id, 
        intersectingAxes_1, offsetDistances_2, 
        ComputeContentHash(intersectingAxes_1, offsetDistances_2))
    {
      AddToDatabase();
    }

    /// <summary>
    /// Only assigns fields and adds nothing to a database, which lets Spawn build a throwaway probe
    /// with a null database and IfcId.Null.
    /// </summary>
    IfcVirtualGridIntersection(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> intersectingAxes_1, Entry<ReadOnlyCollection<double>> offsetDistances_2, uint contentHash)
    : base(database, id, contentHash)
    {
      this.IntersectingAxes = intersectingAxes_1;
      this.OffsetDistances = offsetDistances_2;
    }

    /// <summary>
    /// Returns a stored entity with matching content when the database reports one; otherwise it
    /// creates and stores a new one.
    /// </summary>
    public static IfcVirtualGridIntersection Spawn(IfcDatabase db, Entry<ReadOnlyCollection<IfcId>> intersectingAxes_1, Entry<ReadOnlyCollection<double>> offsetDistances_2)
    {
      uint contentHash = ComputeContentHash(intersectingAxes_1, offsetDistances_2);
      // The probe carries the same entries and content hash as the candidate, so the database can
      // match it without the probe ever being stored.
      var existingIfcIds = db.ExistingIfcId(new IfcVirtualGridIntersection(null, IfcId.Null, intersectingAxes_1, offsetDistances_2, contentHash));
      if (existingIfcIds != null)
        return (IfcVirtualGridIntersection)db.GetObject(new IfcId(existingIfcIds.Select(x=>x.Id).Min()));
      // A new id is one past the current maximum; for example, a maximum of 40 gives 41.
      var result = new IfcVirtualGridIntersection(db, new IfcId(db.MaxIfcId() + 1), intersectingAxes_1, offsetDistances_2, contentHash);
      result.AddToDatabase();
      return result;
    }

    /// <summary>
    /// Parses the two positional attribute strings, treating a missing position as "$". A field
    /// that fails to parse is logged as an error and replaced by a Null entry with an empty
    /// collection, and the first tuple element becomes false. The object is still constructed and
    /// added to the database either way.
    /// </summary>
    public static (bool, IfcBase) TryVirtualGridIntersectionFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId, List<string> data)
    {
      bool ok = true;
      string value;

      value = 0 < data.Count ? data[0] : "$";
      if (!ImportIO.TryFromIfcString(value, out Entry<ReadOnlyCollection<IfcId>> intersectingAxes_1))
      {
        ok = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcVirtualGridIntersection "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<ReadOnlyCollection<IfcId>> from "+      value);
        intersectingAxes_1 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }

      value = 1 < data.Count ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(value, out Entry<ReadOnlyCollection<double>> offsetDistances_2))
      {
        ok = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcVirtualGridIntersection "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<ReadOnlyCollection<double>> from "+      value);
        offsetDistances_2 = new Entry<ReadOnlyCollection<double>>(DataEntry.Null, ImportIO.EmptyDoubleCollection);
      }

      return (ok, new IfcVirtualGridIntersection(database, id, 
          intersectingAxes_1, offsetDistances_2));
    }

    public override string ToString()
    {
      return ImportIO.ToIfcString(IfcId) + "= IFCVIRTUALGRIDINTERSECTION("
        +ImportIO.ToIfcString(IntersectingAxes)+","+
        ImportIO.ToIfcString(OffsetDistances)+");";
    }

    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      // Yields axis ids only when the entry holds a non-null value, and skips null ids. Offsets
      // are plain numbers and carry no references.
      if (IntersectingAxes.Data == DataEntry.Value && IntersectingAxes.Value != null)
        foreach (var id in IntersectingAxes.Value.Where(id => !id.IsNull))
          yield return id;
    }

    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      // Axis references are remapped to the target database's ids through map, while offsets are
      // reused as they stand. The constructor call that follows adds the copy to other.
      var intersectingAxes_1copy = IntersectingAxes.IfcIdCopy(map);
      new IfcVirtualGridIntersection(other, IfcId.IfcIdCopy(map),
          intersectingAxes_1copy, OffsetDistances);
    }

    public override bool SameData(IIfcBase item)
    {
      // This entity has no attributes outside its content, so data equality and content equality
      // coincide.
      return SameContent(item);
    }

    public override bool SameContent(IIfcBase item)
    {
      return item != null && item is IfcVirtualGridIntersection typedItem && 
          IntersectingAxes.ContentEquals(typedItem.IntersectingAxes) &&
          OffsetDistances.ContentEquals(typedItem.OffsetDistances)
          ;
    }

    /// <summary>
    /// Hashes both entries, axes first, into one CRC32. The same function produces the hash handed
    /// to the probe in Spawn.
    /// </summary>
    static uint ComputeContentHash(Entry<ReadOnlyCollection<IfcId>> intersectingAxes_1, Entry<ReadOnlyCollection<double>> offsetDistances_2)
    {
      Obtevia.Crc32 computedValue = new Obtevia.Crc32();
      computedValue.Add(intersectingAxes_1);
      computedValue.Add(offsetDistances_2);
      return computedValue.Inverse;
    }

    public override IEnumerable<IfcId> AddOnTo()
    {
      // Declares no entities that this one attaches to.
      return Enumerable.Empty<IfcId>();
    }

    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      var computedValue = new Obtevia.Crc32();
      // Axes are hashed through Database together with the add-on map, while offsets are hashed by
      // value.
      computedValue.AddDeepHash(Database, IntersectingAxes, addOns);
      computedValue.Add(OffsetDistances);
      // Folds in the add-ons listed under this entity's id; a null map or a missing entry passes
      // null on.
      var selfAddOns = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> tmp0)) ? tmp0 : null;
      computedValue.Add(Database.DeepHashExpressSet(selfAddOns, addOns, true));
      return computedValue.Inverse;
    }

    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null)
        return false;
      if (!(item is IfcVirtualGridIntersection typedItem))
        return false;
      // Each side's axes are resolved through that side's own database, so the two items may live
      // in different databases.
      if (!Database.DeepEquals(IntersectingAxes, thisAddOns, typedItem.Database, typedItem.IntersectingAxes, itemAddOns))
       return false;
      if (!OffsetDistances.ContentEquals(typedItem.OffsetDistances))
        return false;
      var selfAddOns = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> tmp0)) ? tmp0 : null;
      var other = (itemAddOns != null && itemAddOns.TryGetValue(typedItem.IfcId, out List<IfcId> tmp1)) ? tmp1 : null;
      return Database.DeepEqualsExpressSet(selfAddOns, thisAddOns,
        typedItem.Database, other, itemAddOns, true);
    }

    public readonly Entry<ReadOnlyCollection<IfcId>> IntersectingAxes;
    public readonly Entry<ReadOnlyCollection<double>> OffsetDistances;
  }
  
}
