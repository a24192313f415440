/*
 * Models one grid axis: a tag reference, a curve reference and a sense flag, with no GlobalId.
 * Spawn reuses an existing axis with equal content instead of adding a duplicate, while
 * TryGridAxisFromIfcString and AddCopyTo create and register a new axis each time. The inverse
 * properties find the grids and virtual intersections that list this axis by scanning the database
 * each time they are read.
 */
using Obtevia;

using System;
using System.Linq;
using System.Collections.Generic;
using System.Diagnostics;

namespace NotIfc.Ifc4x3Add2
{
  [DebuggerDisplay("{IfcId}")]
  public sealed class IfcGridAxis : IfcBase
  {
    #region Attributes
    public readonly Entry<IfcId> AxisTag;
    public readonly Entry<IfcId> AxisCurve;
    public readonly Entry<Boolean> SameSense;
    #endregion

    #region Interited from IfcBase
    public override IfcClassId ClassId() { return IfcClassId.IfcGridAxis; }

    /// <summary>
    /// Hashes the three attributes, stores them through the private constructor and registers the
    /// object.
    /// </summary>
    public IfcGridAxis(IfcDatabase database, IfcId id,
      Entry<IfcId> axisTag_1,
      Entry<IfcId> axisCurve_2,
      Entry<Boolean> sameSense_3)
      : this(database, id, axisTag_1, axisCurve_2, sameSense_3, ComputeContentHash(axisTag_1, axisCurve_2, sameSense_3))
    {
      AddToDatabase();
    }

    /// <summary>
    /// Stores fields only. Spawn uses it both for an unregistered probe with a null database and
    /// for the new object, which Spawn then registers itself.
    /// </summary>
    private IfcGridAxis(IfcDatabase database, IfcId id,
      Entry<IfcId> axisTag_1,
      Entry<IfcId> axisCurve_2,
      Entry<Boolean> sameSense_3,
      UInt32 contentHash)
      : base(database, id, contentHash)
    {
      AxisTag = axisTag_1;
      AxisCurve = axisCurve_2;
      SameSense = sameSense_3;
    }

    public static IfcGridAxis Spawn(IfcDatabase db,
      Entry<IfcId> axisTag_1,
      Entry<IfcId> axisCurve_2,
      Entry<Boolean> sameSense_3)
    {
      var hash = ComputeContentHash(axisTag_1, axisCurve_2, sameSense_3);
      // The probe has no database and a null id and is never registered; it only carries the
      // content and the hash for ExistingIfcId to match against.
      var existing = db.ExistingIfcId(new IfcGridAxis(null, IfcId.Null, axisTag_1, axisCurve_2, sameSense_3, hash));
      if (existing != null)
      {
        // Several matching axes may exist, so the one with the smallest id is returned. For
        // example, if the matches are 12 and 7, the result is axis 7.
        return (IfcGridAxis)db.GetObject(new IfcId(existing.Min(x => x.Id)));
      }
      // When there is no match, the axis takes MaxIfcId() + 1. Because the private constructor
      // does not register, AddToDatabase is called explicitly.
      var obj = new IfcGridAxis(db, new IfcId(db.MaxIfcId() + 1), axisTag_1, axisCurve_2, sameSense_3, hash);
      obj.AddToDatabase();
      return obj;
    }

    /// <summary>
    /// Reads fields from index 0 because an axis has no GlobalId field. A field that fails to parse
    /// is logged and replaced by a Null entry, and the axis is still built and registered with the
    /// flag set to false.
    /// </summary>
    public static (bool, IfcBase) TryGridAxisFromIfcString(IfcDatabase database, IfcId id, QGuid globalId, List<String> data)
    {
      String s;
      Boolean success = true;
      s = 0 < data.Count ? data[0] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> axisTag))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcGridAxis " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
        axisTag = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = 1 < data.Count ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> axisCurve))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcGridAxis " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
        axisCurve = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = 2 < data.Count ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<Boolean> sameSense))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcGridAxis " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<bool> from " + s);
        // A SameSense value that cannot be parsed becomes a Null entry holding false.
        sameSense = new Entry<Boolean>(DataEntry.Null, false);
      }
      return (success, new IfcGridAxis(database, id, axisTag, axisCurve, sameSense));
    }

    public override String ToString()
    {
      return
        ImportIO.ToIfcString(IfcId) + "= IFCGRIDAXIS(" +
        ImportIO.SelectToIfcString(AxisTag, Database) + "," +
        ImportIO.ToIfcString(AxisCurve) + "," +
        ImportIO.ToIfcString(SameSense) + ");";
    }

    /// <summary>
    /// Yields the tag and curve ids when they are set and non-null; SameSense holds no reference.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      if (AxisTag.Data == DataEntry.Value)
      {
        var t = AxisTag.Value;
        if (!t.IsNull) { yield return AxisTag.Value; };
      }
      if (AxisCurve.Data == DataEntry.Value)
      {
        var t = AxisCurve.Value;
        if (!t.IsNull) { yield return AxisCurve.Value; };
      }
    }

    /// <summary>
    /// Copies the axis into another database with AxisTag and AxisCurve remapped through map.
    /// Unlike Spawn, it does not look for a matching axis, so the copy is registered even if an
    /// equal one already exists there.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      var otherId = IfcId.IfcIdCopy(map);
      var axisTag_1 = AxisTag.IfcIdCopy(map);
      var axisCurve_2 = AxisCurve.IfcIdCopy(map);
      new IfcGridAxis(other, otherId, axisTag_1, axisCurve_2, SameSense);
    }

    /// <summary>
    /// Because there is no GlobalId, identity depends on content alone, so SameData and SameContent
    /// always return the same answer.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
      return SameContent(item);
    }

    public override bool SameContent(IIfcBase item)
    {
      if (item != null && item is IfcGridAxis t
        && AxisTag == t.AxisTag
        && AxisCurve == t.AxisCurve
        && SameSense == t.SameSense)
      {
        return true;
      }
      return false;
    }

    /// <summary>
    /// Covers all three attributes, so any two axes that are equal under SameContent hash alike.
    /// </summary>
    private static UInt32 ComputeContentHash(Entry<IfcId> axisTag_1,
      Entry<IfcId> axisCurve_2,
      Entry<Boolean> sameSense_3)
    {
      var crc = new Crc32();
      ImportIO.Add(crc, axisTag_1);
      ImportIO.Add(crc, axisCurve_2);
      ImportIO.Add(crc, sameSense_3);
      return crc.Inverse;
    }
    #endregion
    #region IIfcAddOnProvider
    public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
    #endregion
    #region IIfcDeepComparison
    /// <summary>
    /// Follows the tag and curve references through AddDeepHash, adds SameSense as stored, and then
    /// folds in the add-ons listed under this axis's id.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, Boolean callAsAddOn)
    {
      var crc = new Crc32();
      ImportDeepComparison.AddDeepHash(crc, Database, AxisTag, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, AxisCurve, addOns);
      ImportIO.Add(crc, SameSense);
      List<IfcId> addOnList = addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> found) ? found : null;
      crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnList, addOns, true));
      return crc.Inverse;
    }

    /// <summary>
    /// Returns false at the first attribute that differs, in the same order as DeepHash, and then
    /// compares the two add-on sets, each resolved against its own database and map.
    /// </summary>
    public override Boolean DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, Boolean callAsAddOn)
    {
      if (item == null)
      {
        return false;
      }
      var t = item as IfcGridAxis;
      if (t == null)
      {
        return false;
      }
      if (!ImportDeepComparison.DeepEquals(Database, AxisTag, thisAddOns, t.Database, t.AxisTag, itemAddOns))
      {
        return false;
      }
      if (!ImportDeepComparison.DeepEquals(Database, AxisCurve, thisAddOns, t.Database, t.AxisCurve, itemAddOns))
      {
        return false;
      }
      if (SameSense != t.SameSense)
      {
        return false;
      }
      List<IfcId> thisAddOnList = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> thisFound) ? thisFound : null;
      List<IfcId> itemAddOnList = itemAddOns != null && itemAddOns.TryGetValue(t.IfcId, out List<IfcId> itemFound) ? itemFound : null;
      return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnList, thisAddOns, t.Database, itemAddOnList, itemAddOns, true);
    }
    #endregion

    #region Inverse functions
    /// <summary>
    /// Each inverse property scans every entity of the given class and keeps those whose list is
    /// set, non-null and contains this axis id, so the cost grows with the number of such entities
    /// in the database.
    /// </summary>
    public IEnumerable<Ifc4x3Add2.IfcGrid> PartOfW { get { return Database.GetAllEntitiesOfType(IfcClassId.IfcGrid).Select(x => (Ifc4x3Add2.IfcGrid)x).Where(x => x.WAxes.Data == DataEntry.Value && x.WAxes.Value != null && x.WAxes.Value.Contains(IfcId)); } }
    public IEnumerable<Ifc4x3Add2.IfcGrid> PartOfV { get { return Database.GetAllEntitiesOfType(IfcClassId.IfcGrid).Select(x => (Ifc4x3Add2.IfcGrid)x).Where(x => x.VAxes.Data == DataEntry.Value && x.VAxes.Value != null && x.VAxes.Value.Contains(IfcId)); } }
    public IEnumerable<Ifc4x3Add2.IfcGrid> PartOfU { get { return Database.GetAllEntitiesOfType(IfcClassId.IfcGrid).Select(x => (Ifc4x3Add2.IfcGrid)x).Where(x => x.UAxes.Data == DataEntry.Value && x.UAxes.Value != null && x.UAxes.Value.Contains(IfcId)); } }
    /// <summary>
    /// Works like the grid lookups above, but over IfcVirtualGridIntersection objects, matching on
    /// IntersectingAxes.
    /// </summary>
    public IEnumerable<IfcVirtualGridIntersection> HasIntersections { get { return Database.GetAllEntitiesOfType(IfcClassId.IfcVirtualGridIntersection).Select(x => (IfcVirtualGridIntersection)x).Where(x => x.IntersectingAxes.Data == DataEntry.Value && x.IntersectingAxes.Value != null && x.IntersectingAxes.Value.Contains(IfcId)); } }
    #endregion
  }
}
