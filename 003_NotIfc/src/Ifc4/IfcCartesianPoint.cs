/*
 * Stores a point as a collection of doubles and reuses an existing point with the same content
 * where it can. Spawn returns a point that ExistingIfcId reports for the same content, and
 * SpawnDeepCopyTo reuses a target point that DeepEquals accepts before creating one; both use the
 * hash computed once from Coordinates. A point references no other objects, so copying, hashing
 * and comparison work on the coordinate values alone.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
  #region Class

  public sealed class IfcCartesianPoint : IfcPoint, IIfcTrimmingSelect
  {
    public readonly Entry<ReadOnlyCollection<double>> Coordinates;

    public override IfcClassId ClassId()
    {
      return IfcClassId.IfcCartesianPoint;
    }

    /// <summary>
    /// Hashes the coordinates and registers the point; import and AddCopyTo build points this way.
    /// </summary>
    public IfcCartesianPoint(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<double>> coordinates_1) : this(database, id, coordinates_1, ComputeContentHash(coordinates_1))
    {
      AddToDatabase();
    }

    /// <summary>
    /// Leaves the point unregistered: it serves as a probe with a null database and as the new
    /// point that Spawn and SpawnDeepCopyTo register themselves.
    /// </summary>
    private IfcCartesianPoint(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<double>> coordinates_1, uint contentHash) : base(database, id, contentHash)
    {
      Coordinates = coordinates_1;
    }

    public static IfcCartesianPoint Spawn(IfcDatabase db, Entry<ReadOnlyCollection<double>> coordinates_1)
    {
      var contentHash = ComputeContentHash(coordinates_1);
      var existingIds = db.ExistingIfcId(new IfcCartesianPoint(null, NotIfc.IfcId.Null, coordinates_1, contentHash));
      // When matches exist, the one with the smallest id is returned and nothing is added, without
      // a DeepEquals check; if ids 7 and 3 are reported, point 3 comes back.
      if (existingIds != null) {
        return (IfcCartesianPoint)db.GetObject(new IfcId(existingIds.Min(x => x.Id)));
      }
      // Otherwise a new point takes the id after the current maximum.
      var item = new IfcCartesianPoint(db, new IfcId(db.MaxIfcId() + 1), coordinates_1, contentHash);
      item.AddToDatabase();
      return item;
    }

    public static (bool, IfcBase) TryCartesianPointFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
    {
      string s;
      bool ok = true;
      // Coordinates are the only field and come from data[0]; an empty list reads as "$". A parse
      // failure is logged, gives a Null entry with an empty collection and returns ok false, but
      // the point is still built and registered.
      s = 0 < data.Count ? data[0] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<double>> coordinates_1))
      {
        ok = false;
        Messages.Handle(Messages.Type.Error, "IfcCartesianPoint " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<double>> from " + s);
        coordinates_1 = new Entry<ReadOnlyCollection<double>>(DataEntry.Null, ImportIO.EmptyDoubleCollection);
      }
      return (ok, new IfcCartesianPoint(database, id, coordinates_1));
    }

    public override string ToString()
    {
      return ImportIO.ToIfcString(IfcId) + "= IFCCARTESIANPOINT(" + ImportIO.ToIfcString(Coordinates) + ");";
    }

    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      return Enumerable.Empty<IfcId>();
    }

    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      // Coordinates hold no ids, so only the point's own id is remapped.
      var thisId = IfcId.IfcIdCopy(map);
      new IfcCartesianPoint(other, thisId, Coordinates);
    }

    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
    {
      // With nothing referenced to spawn first, the copy goes straight to the candidate search:
      // lowest id first, reusing the first DeepEquals match, else registering a new point and
      // mapping it before its add-ons are spawned.
      if (!map.ContainsKey(IfcId))
        {
        var contentHash = ComputeContentHash(Coordinates);
        var existingIds = target.ExistingIfcId(new IfcCartesianPoint(null, NotIfc.IfcId.Null, Coordinates, contentHash));
        if (existingIds != null)
          {
          foreach (var otherId in existingIds.OrderBy(x => x.Id))
            {
            var otherItem = (IfcCartesianPoint)target.GetObject(otherId);
            if (DeepEquals(thisAddOns, otherItem, targetAddOns, false))
              {
              map.Add(IfcId, otherId);
              return;
              }
            }
          }
        var item = new IfcCartesianPoint(target, new IfcId(target.MaxIfcId() + 1), Coordinates, contentHash);
        item.AddToDatabase();
        map.Add(IfcId, item.IfcId);
        if (thisAddOns.TryGetValue(IfcId, out var references) && references != null)
          {
          foreach (var addOn in from id in references select Database.GetObject(id) into x where x != null select x)
            {
            addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, item.IfcId);
            }
          }
        }
    }

    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
    {
    }

    public override bool SameData(IIfcBase item)
    {
      // A point has no guid or owner history, so same data means same content.
      return SameContent(item);
    }

    public override bool SameContent(IIfcBase item)
    {
      return item is IfcCartesianPoint x && Coordinates.ContentEquals(x.Coordinates);
    }

    private static uint ComputeContentHash(Entry<ReadOnlyCollection<double>> coordinates_1)
    {
      var crc = new Crc32();
      crc.Add(coordinates_1);
      return crc.Inverse;
    }

    public override IEnumerable<IfcId> AddOnTo()
    {
      return Enumerable.Empty<IfcId>();
    }

    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      var crc = new Crc32();
      crc.Add(Coordinates);
      // Add-ons listed for this id are folded in after the coordinates, as a null list when there
      // are none.
      var addOnReferences = addOns != null && addOns.TryGetValue(IfcId, out var references) ? references : null;
      crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnReferences, addOns, true));
      return crc.Inverse;
    }

    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null)
      {
        return false;
      }
      if (!(item is IfcCartesianPoint otherIfcCartesianPoint)) return false;
      // Coordinates are compared by value only, since they reference nothing in either database.
      if (!Coordinates.ContentEquals(otherIfcCartesianPoint.Coordinates)) return false;
      var addOnReferences = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var references) ? references : null;
      var otherReferences = itemAddOns != null && itemAddOns.TryGetValue(otherIfcCartesianPoint.IfcId, out var otherList) ? otherList : null;
      return SharedDeepComparison.DeepEqualsExpressSet(Database, addOnReferences, thisAddOns, otherIfcCartesianPoint.Database, otherReferences, itemAddOns, true);
    }
  }
  #endregion
}
