/*
 * Models one sample of an irregular time series: a TimeStamp reference plus a ListValues list of
 * ids. It follows the same lifecycle as the other entity classes: parsing from positional
 * arguments, Spawn with reuse of an existing match, id-mapped AddCopyTo, and a SpawnDeepCopyTo
 * that copies references first and reuses a deep-equal target object. The content hash covers
 * exactly these two attributes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
  public sealed class IfcIrregularTimeSeriesValue : IfcBase
  {
    public readonly Entry<IfcId> TimeStamp;
    /// <summary>
    /// ListValues is parsed as a SELECT and compared element-wise through ContentEquals.
    /// </summary>
    public readonly Entry<ReadOnlyCollection<IfcId>> ListValues;

    public override IfcClassId ClassId()
    {
      return IfcClassId.IfcIrregularTimeSeriesValue;
    }

    /// <summary>
    /// Registers itself through AddToDatabase after computing the content hash; used by the parser
    /// and AddCopyTo.
    /// </summary>
    public IfcIrregularTimeSeriesValue(IfcDatabase database, IfcId id,
      Entry<IfcId> timeStamp_1,
      Entry<ReadOnlyCollection<IfcId>> listValues_2) : this(database, id, timeStamp_1, listValues_2, ComputeContentHash(timeStamp_1, listValues_2))
    {
      AddToDatabase();
    }

    /// <summary>
    /// Builds without registering; used for probes with a null database and by the Spawn paths
    /// before AddToDatabase is called.
    /// </summary>
    IfcIrregularTimeSeriesValue(IfcDatabase database, IfcId id,
      Entry<IfcId> timeStamp_1,
      Entry<ReadOnlyCollection<IfcId>> listValues_2,
      uint contentHash) : base(database, id, contentHash)
    {
      TimeStamp = timeStamp_1;
      ListValues = listValues_2;
    }
    public static IfcIrregularTimeSeriesValue Spawn(IfcDatabase db,
      Entry<IfcId> timeStamp_1,
      Entry<ReadOnlyCollection<IfcId>> listValues_2)
    {
      var contentHash = ComputeContentHash(timeStamp_1, listValues_2);
      var existingIds = db.ExistingIfcId(new IfcIrregularTimeSeriesValue(null, IfcId.Null, timeStamp_1, listValues_2, contentHash));
      // Reuses the existing match with the smallest id, for example 7 out of {7, 12}.
      if (existingIds != null)
        return (IfcIrregularTimeSeriesValue)db.GetObject(new IfcId(existingIds
          .Select(x => x.Id).Min()));
      // A fresh id is the current maximum plus one.
      var s = new IfcIrregularTimeSeriesValue(db, new IfcId(db.MaxIfcId() + 1), timeStamp_1, listValues_2, contentHash);
      s.AddToDatabase();
      return s;
    }
    /// <summary>
    /// Reads two positional arguments, with a missing one taken as "$". A failure logs an error,
    /// stores a null entry and clears the flag, but the object is still built and registered.
    /// </summary>
    public static (bool, IfcBase) TryIrregularTimeSeriesValueFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
    {
      var successful_2 = true;
      // LABEL TimeStamp
      var e1 = (0 < data.Count) ? data[0] : "$";
      Entry<IfcId> timeStamp;
      if (!ImportIO.TryFromIfcString(e1, out timeStamp))
      {
        successful_2 = false;
        Messages.Handle(Messages.Type.Error, "IfcIrregularTimeSeriesValue " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + e1);
        timeStamp = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      // LABEL ListValues
      var e2 = (1 < data.Count) ? data[1] : "$";
      Entry<ReadOnlyCollection<IfcId>> listValues;
      // ListValues goes through TrySelectFromIfcString with the database, and falls back to the
      // shared empty collection.
      if (!ImportIO.TrySelectFromIfcString(e2, database, out listValues))
      {
        successful_2 = false;
        Messages.Handle(Messages.Type.Error, "IfcIrregularTimeSeriesValue " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + e2);
        listValues = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      return (successful_2, new IfcIrregularTimeSeriesValue(database, id, timeStamp, listValues));
    }
    /// <summary>
    /// Emits "#id= IFCIRREGULARTIMESERIESVALUE(timestamp,list);".
    /// </summary>
    public override string ToString()
    {
      return IfcId.ToIfcString() + "= IFCIRREGULARTIMESERIESVALUE(" +
        TimeStamp.SelectToIfcString(Database) + "," +
        ListValues.SelectToIfcString(Database) + ");";
    }

    /// <summary>
    /// Yields TimeStamp, then each list element, skipping unset entries and null ids.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      if (TimeStamp.Data == DataEntry.Value)
      {
        var x = TimeStamp.Value;
        if (!x.IsNull)
          yield return TimeStamp.Value;
      }
      if ((ListValues.Data == DataEntry.Value) && (ListValues.Value != null))
      {
        foreach (var x in ListValues.Value.Where(id => !id.IsNull))
          yield return x;
      }
    }

    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      var id = IfcId.IfcIdCopy(map);
      var timeStamp = TimeStamp.IfcIdCopy(map);
      var listValues = ListValues.IfcIdCopy(map);

      new IfcIrregularTimeSeriesValue(other, id, timeStamp, listValues);
    }

    /// <summary>
    /// Skips ids already in map. Otherwise it spawns the references, looks for a deep-equal object
    /// in the target in ascending id order, and creates a new one only when none matches.
    /// </summary>
    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
    {
      if (!map.ContainsKey(IfcId))
      {
        var timeStamp = TimeStamp.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var listValues = ListValues.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

        var contentHash = ComputeContentHash(timeStamp, listValues);
        var existingIds = target.ExistingIfcId(new IfcIrregularTimeSeriesValue(null, IfcId.Null, timeStamp, listValues, contentHash));
        if (existingIds != null)
        {
          foreach (var existingId in existingIds.OrderBy(x => x.Id))
          {
            var x = (IfcIrregularTimeSeriesValue)target.GetObject(existingId);
            if (DeepEquals(thisAddOns, x, targetAddOns, false))
            {
              map.Add(IfcId, existingId);
              return;
            }
          }
        }

        var n = new IfcIrregularTimeSeriesValue(target, new IfcId(target.MaxIfcId() + 1), timeStamp, listValues, contentHash);
        n.AddToDatabase();
        map.Add(IfcId, n.IfcId);

        // Add-ons of the source object are re-spawned against the new target id; null lookups are
        // dropped.
        if (thisAddOns.TryGetValue(IfcId, out var addOns) && addOns != null)
        {
          foreach (var x in addOns.Select(id => Database.GetObject(id)).Where(x => x != null))
            x.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, n.IfcId);
        }
      }
    }

    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) { }

    public override bool SameData(IIfcBase item) { return SameContent(item); }

    /// <summary>
    /// False for null or another type; otherwise TimeStamp by == and ListValues by content.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
      if (item != null)
      {
        var other = item as IfcIrregularTimeSeriesValue;
        if (other != null)
        {
          return
            TimeStamp == other.TimeStamp &&
            ListValues.ContentEquals(other.ListValues);
        }
      }
      return false;
    }

    /// <summary>
    /// Hashes TimeStamp, then ListValues; this order must stay in step with the probe lookups in
    /// Spawn and SpawnDeepCopyTo.
    /// </summary>
    static uint ComputeContentHash(Entry<IfcId> timeStamp_1, Entry<ReadOnlyCollection<IfcId>> listValues_2)
    {
      var c2 = new Crc32();
      ImportIO.Add(c2, timeStamp_1);
      ImportExtensions.Add(c2, listValues_2);
      return c2.Inverse;
    }

    public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

    /// <summary>
    /// Follows both references by content, then folds in the hash of this id's add-on set, which is
    /// null when absent.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      var x = new Crc32();
      ImportDeepComparison.AddDeepHash(x, Database, TimeStamp, addOns);
      ImportDeepComparison.AddDeepHash(x, Database, ListValues, addOns);

      List<IfcId> relatedAddOns;
      var relatedAddOns_ = (addOns != null && addOns.TryGetValue(IfcId, out relatedAddOns)) ? relatedAddOns : null;
      x.Add(SharedDeepComparison.DeepHashExpressSet(Database, relatedAddOns_, addOns, true));

      return x.Inverse;
    }
    /// <summary>
    /// Both attributes must be deep-equal across the two databases before the add-on sets are
    /// compared.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null)
        return false;
      var x = item as IfcIrregularTimeSeriesValue;
      if (x == null)
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, TimeStamp, thisAddOns, x.Database, x.TimeStamp, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, ListValues, thisAddOns, x.Database, x.ListValues, itemAddOns))
        return false;

      List<IfcId> id1, id2;
      var id1_ = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out id1)) ? id1 : null;
      var id2_ = (itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out id2)) ? id2 : null;

      return SharedDeepComparison.DeepEqualsExpressSet(Database, id1_, thisAddOns, x.Database, id2_, itemAddOns, true);
    }

  }
}
