/*
 * Defines a time period entity with two fields, StartTime and EndTime, both stored as entity ids
 * rather than values. It registers and deduplicates the same way as the texture entities. Because
 * the fields are ids, copying has to translate them. AddCopyTo remaps them through map, and
 * SpawnDeepCopyTo spawns the referenced entities into the target before hashing, so the content
 * lookup there compares target ids. DeepHash and DeepEquals follow the references into their
 * databases instead of comparing the raw ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
  public sealed class IfcTimePeriod : IfcBase
  {
    /// <summary>
    /// A reference by id, reported by ReferencedIfcIds only when the entry holds a non-null value.
    /// </summary>
    public readonly Entry<IfcId> StartTime;
    public readonly Entry<IfcId> EndTime;

    public override IfcClassId ClassId()
    {
      return IfcClassId.IfcTimePeriod;
    }

    public IfcTimePeriod(IfcDatabase database, IfcId id, Entry<IfcId> startTime_1, Entry<IfcId> endTime_2)
    : this(database, id, startTime_1, endTime_2, ComputeContentHash(startTime_1, endTime_2))
    {
      // Registers after both references and the content hash are stored.
      AddToDatabase();
    }

    /// <summary>
    /// Unregistered constructor, used for content probes and for the entity created explicitly in
    /// Spawn and SpawnDeepCopyTo.
    /// </summary>
    private IfcTimePeriod(IfcDatabase database, IfcId id, Entry<IfcId> startTime_1, Entry<IfcId> endTime_2, uint contentHash) : base(database, id, contentHash)
    {
      this.StartTime = startTime_1;
      this.EndTime = endTime_2;
    }

    public static IfcTimePeriod Spawn(IfcDatabase db, Entry<IfcId> startTime_1, Entry<IfcId> endTime_2)
    {
      // The hash covers the two ids. Content here therefore means the same referenced ids in db,
      // not equal referenced data.
      var contentHash = ComputeContentHash(startTime_1, endTime_2);
      var sameContent = db.ExistingIfcId(new IfcTimePeriod(null, IfcId.Null, startTime_1, endTime_2, contentHash));

      if (sameContent != null)
        return (IfcTimePeriod)db.GetObject(new IfcId(sameContent.Select(x => x.Id).Min()));

      // The next id after db's maximum, registered explicitly.
      var ifc = new IfcTimePeriod(db, new IfcId(db.MaxIfcId() + 1), startTime_1, endTime_2, contentHash);
      ifc.AddToDatabase();
      return ifc;
    }

    public static (bool, IfcBase) TryTimePeriodFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
    {
      string s;
      var success = true;
      // Fields are positional: index 0 is StartTime and index 1 is EndTime. Each missing field
      // reads as "$".
      s = 0 < data.Count ? data[0] : "$";
      Entry<IfcId> startTime_1;

      if (!ImportIO.TryFromIfcString(s, out startTime_1)) {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcTimePeriod " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
        // A failed field becomes a null entry with IfcId.Null and clears success. Parsing
        // continues with the next field, so every bad field gets its own error message.
        startTime_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      // Evaluated even after a failure on the first field, so a list of length 1 still yields an
      // EndTime parsed from "$".
      s = 1 < data.Count ? data[1] : "$";
      Entry<IfcId> endTime_2;

      if (!ImportIO.TryFromIfcString(s, out endTime_2)) {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcTimePeriod " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
        endTime_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      // Built and registered even if one or both fields failed to parse.
      return (success, new IfcTimePeriod(database, id, startTime_1, endTime_2));
    }

    public override string ToString()
    {
      return ImportIO.ToIfcString(IfcId) + "= IFCTIMEPERIOD("
      + ImportIO.SelectToIfcString(StartTime, Database) + ","
      + ImportIO.SelectToIfcString(EndTime, Database)
      + ");";
    }

    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      // Yields only entries that hold a value and a non-null id. Unset or null entries add
      // nothing.
      if (StartTime.Data == DataEntry.Value) { var x = StartTime.Value; if (!x.IsNull) yield return StartTime.Value; }
      if (EndTime.Data == DataEntry.Value) { var x = EndTime.Value; if (!x.IsNull) yield return EndTime.Value; }
    }

    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      var ifcId = IfcId.IfcIdCopy(map);
      // References are rewritten through map the same way as the entity's own id.
      var startTime_1 = StartTime.IfcIdCopy(map);
      var endTime_2 = EndTime.IfcIdCopy(map);
      new IfcTimePeriod(other, ifcId, startTime_1, endTime_2);
    }

    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
    {
      if (!map.ContainsKey(IfcId)) {

        // Referenced entities are spawned into target first, and their target ids are used. The
        // content hash and probe below therefore match entities that exist in target.
        var startTime_1 = StartTime.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var endTime_2 = EndTime.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

        var contentHash = ComputeContentHash(startTime_1, endTime_2);
        var sameContent = target.ExistingIfcId(new IfcTimePeriod(null, IfcId.Null, startTime_1, endTime_2, contentHash));

        if (sameContent != null) {

          // Ascending id order. The first candidate that deep-equals this period, add-ons
          // included, is reused.
          foreach (var other in sameContent.OrderBy(x => x.Id)) {
            var otherIfc = (IfcTimePeriod)target.GetObject(other);

            if (DeepEquals(thisAddOns, otherIfc, targetAddOns, false)) {
              map.Add(IfcId, other);
              return;
            }
          }
        }

        // Built from the remapped ids, not from this entity's own StartTime and EndTime.
        var ifc = new IfcTimePeriod(target, new IfcId(target.MaxIfcId() + 1), startTime_1, endTime_2, contentHash);
        ifc.AddToDatabase();
        map.Add(IfcId, ifc.IfcId);

        List<IfcId> addOnIds;

        if (thisAddOns.TryGetValue(IfcId, out addOnIds) && addOnIds != null) {
          // Each add-on of this period that exists in Database is spawned with the new id as its
          // hook.
          foreach (var addOn in addOnIds.Select(id => Database.GetObject(id)).Where(x => x != null))
            addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, ifc.IfcId);
        }
      }
    }

    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
    {
    }

    public override bool SameData(IIfcBase item)
    {
      return SameContent(item);
    }

    public override bool SameContent(IIfcBase item)
    {
      if (item is IfcTimePeriod ifc) {
        // Compares the stored entries directly, not the entities they refer to. DeepEquals is the
        // method that follows the references.
        if (StartTime != ifc.StartTime)
          return false;

        if (EndTime != ifc.EndTime)
          return false;

        return true;
      }
      return false;
    }

    static uint ComputeContentHash(Entry<IfcId> startTime_1, Entry<IfcId> endTime_2)
    {
      // The same CRC over the two ids that the public constructor stores. An order swap changes
      // the result, because StartTime is added first.
      var hash = new Crc32();
      hash.Add(startTime_1);
      hash.Add(endTime_2);
      return hash.Inverse;
    }

    public override IEnumerable<IfcId> AddOnTo()
    {
      return Enumerable.Empty<IfcId>();
    }

    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      var hash = new Crc32();
      // References are hashed through AddDeepHash with Database and addOns rather than as raw ids.
      // This matches the cross-database comparison in DeepEquals.
      hash.AddDeepHash(Database, StartTime, addOns);
      hash.AddDeepHash(Database, EndTime, addOns);

      List<IfcId> addOnIds;
      var addOns2 = (addOns != null) && addOns.TryGetValue(IfcId, out addOnIds) ? addOnIds : null;
      hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOns2, addOns, true));

      return hash.Inverse;
    }

    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null)
        return false;
      if (!(item is IfcTimePeriod x))
        return false;

      // Each reference is compared through ImportDeepComparison with both databases. It returns at
      // the first mismatch, before add-ons are checked.
      if (!ImportDeepComparison.DeepEquals(Database, StartTime, thisAddOns, x.Database, x.StartTime, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, EndTime, thisAddOns, x.Database, x.EndTime, itemAddOns))
        return false;

      List<IfcId> addOnIds;
      var addOns1 = (thisAddOns != null) && thisAddOns.TryGetValue(IfcId, out addOnIds) ? addOnIds : null;

      List<IfcId> addOnIds2;
      var addOns2 = (itemAddOns != null) && itemAddOns.TryGetValue(x.IfcId, out addOnIds2) ? addOnIds2 : null;

      // Add-on sets are looked up under each entity's own IfcId in its own dictionary, then
      // compared across the two databases.
      return SharedDeepComparison.DeepEqualsExpressSet(Database, addOns1, thisAddOns, x.Database, addOns2, itemAddOns, true);
    }

  }

}
