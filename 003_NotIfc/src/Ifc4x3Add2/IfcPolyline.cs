/*
 * Represents a polyline as a single list of point references; the parent stores nothing beyond the
 * database, id and hash. Objects are created by parsing, by Spawn, which reuses an existing object
 * with the same content, or by AddCopyTo. Each path registers its object except the lookup probe
 * inside Spawn. Hashing, content comparison, deep hashing and deep comparison all look only at the
 * Points list, plus, for the deep variants, any add-ons listed under the polyline's id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
using System.Collections.ObjectModel;

namespace NotIfc.Ifc4x3Add2
{
  /// <summary>
  ///   ENTITY IfcPolyline
  /// </summary>
  public sealed class IfcPolyline : IfcBoundedCurve
  {
    // Attribute Definitions
    public readonly Entry<ReadOnlyCollection<IfcId>> Points;

    // IIfcBase Methods
    public override IfcClassId ClassId() { return IfcClassId.IfcPolyline; }

    /// <summary>
    /// The parent receives only the database, id and precomputed hash; the Points list is kept
    /// here.
    /// </summary>
    private IfcPolyline(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> points_1, uint contentHash) : base(database, id, contentHash)
    {
      Points = points_1;
    }

    public IfcPolyline(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> points_1) : this(database, id, points_1, ComputeContentHash(points_1))
    {
      AddToDatabase();
    }

    public static IfcPolyline Spawn(IfcDatabase db, Entry<ReadOnlyCollection<IfcId>> points_1)
    {
      uint contentHash = ComputeContentHash(points_1);
      // The probe goes through the private constructor, so it is never registered; when several
      // objects match, the one with the smallest id is returned.
      var existing = db.ExistingIfcId(new IfcPolyline(null, IfcId.Null, points_1, contentHash));
      if (existing != null) return (IfcPolyline)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
      // New ids follow the current maximum, for example 41 after 40, and the object is then
      // registered explicitly.
      var obj = new IfcPolyline(db, new IfcId(db.MaxIfcId() + 1), points_1, contentHash);
      obj.AddToDatabase();
      return obj;
    }

    public static (bool, IfcBase) TryPolylineFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
    {
      string str;
      bool success = true;
      // A record with no values reads Points from "$". A failed parse logs an error, clears
      // success and stores a Null entry over the empty id collection, and the object is built and
      // registered regardless.
      str = 0 < data.Count ? data[0] : "$"; if (!ImportIO.TryFromIfcString(str, out Entry<ReadOnlyCollection<IfcId>> points_1)) { success = false; Messages.Handle(Messages.Type.Error, "IfcPolyline " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str); points_1 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
      return (success, new IfcPolyline(database, id, points_1));
    }

    public override string ToString()
    {
      var str = 
          this.IfcId.ToIfcString() + "= IFCPOLYLINE(" +
          Points.ToIfcString() + ");";
      return str;
    }

    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      // Yields each non-null point id in list order, and nothing for a Null entry or a null list;
      // no parent references are added.
      if (Points.Data == DataEntry.Value)
        if (Points.Value != null)
          foreach (var entry in Points.Value.Where(id => !id.IsNull))
            yield return entry;
    }

    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      var id_0 = this.IfcId.IfcIdCopy(map);
      // Each point id is translated through the map, and the public constructor registers the copy
      // in the other database.
      var points_1 = Points.IfcIdCopy(map);
      new IfcPolyline(other, id_0, points_1);
    }

    public override bool SameData(IIfcBase item)
    {
      // Check that the content matches.  But do not unpack the object from the database
      return SameContent(item);
    }

    public override bool SameContent(IIfcBase item)
    {
      if (item != null)
        if (item is IfcPolyline o)
          if (Points.ContentEquals(o.Points))
            return true;
      return false;
    }

    private static uint ComputeContentHash(Entry<ReadOnlyCollection<IfcId>> points_1)
    {
      var crc32 = new Crc32();
      ImportExtensions.Add(crc32, points_1);
      return crc32.Inverse;
    }

    // IIfcBase ExpressReverse Interface Methods
    public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
    // IIfcBase DeepCompare Interface Methods
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      Crc32 x = new Crc32();
      // my class
      x.AddDeepHash(Database, Points, addOns);
      List<IfcId> myAddOnList = ((addOns != null) && addOns.TryGetValue(IfcId, out var myAddOn)) ? myAddOn : null;
      x.Add(Database.DeepHashExpressSet(myAddOnList, addOns, true));
      return x.Inverse;
    }
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null)
        return false;
      if (!(item is IfcPolyline obj))
        return false;
      // my class
      if (!Database.DeepEquals(Points, thisAddOns, obj.Database, obj.Points, itemAddOns))
        return false;
      // expressset
      List<IfcId> myAddOnList = ((thisAddOns != null) && thisAddOns.TryGetValue(IfcId, out var myAddOn)) ? myAddOn : null;
      // Add-ons are looked up under each polyline's own id, because the two objects may belong to
      // different databases.
      List<IfcId> otherAddOnList = ((itemAddOns != null) && itemAddOns.TryGetValue(obj.IfcId, out var otherAddOn)) ? otherAddOn : null;
      if (!Database.DeepEqualsExpressSet(myAddOnList, thisAddOns, obj.Database, otherAddOnList, itemAddOns, true))
        return false;
      return true;
    }
  }
}
