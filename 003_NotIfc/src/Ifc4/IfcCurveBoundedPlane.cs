/*
 * Holds one curve-bounded plane as three reference entries: a basis surface, an outer boundary and
 * a set of inner boundaries. An object can be parsed from a record's field strings, or obtained
 * through Spawn, which returns an existing database object with the same content before it creates
 * a new one. A CRC content hash over the three fields is stored with the object and used together
 * with SameContent when the database looks for duplicates. Deep copying first moves the referenced
 * objects into the target, then either reuses a deep-equal object there or creates one, and
 * records the id pairing in the shared map.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4
{
  public sealed class IfcCurveBoundedPlane : IfcBoundedSurface
  {
    public override IfcClassId ClassId() => IfcClassId.IfcCurveBoundedPlane;
    public readonly Entry<IfcId> BasisSurface;
    public readonly Entry<IfcId> OuterBoundary;
    public readonly Entry<ReadOnlyCollection<IfcId>> InnerBoundaries;
    /// <summary>
    /// Computes the content hash from the arguments and registers the object in the given database
    /// immediately, so every call through this constructor adds an entity.
    /// </summary>
    public IfcCurveBoundedPlane(IfcDatabase database, IfcId id, Entry<IfcId> basisSurface_1, Entry<IfcId> outerBoundary_2, Entry<ReadOnlyCollection<IfcId>> innerBoundaries_3) : this(database, id, basisSurface_1, outerBoundary_2, innerBoundaries_3, ComputeContentHash(basisSurface_1, outerBoundary_2, innerBoundaries_3)) { AddToDatabase(); }
    /// <summary>
    /// Stores the fields and hash without registering anything, which lets Spawn and
    /// SpawnDeepCopyTo build unregistered probe objects with a null database for lookups.
    /// </summary>
    IfcCurveBoundedPlane(IfcDatabase database, IfcId id, Entry<IfcId> basisSurface_1, Entry<IfcId> outerBoundary_2, Entry<ReadOnlyCollection<IfcId>> innerBoundaries_3, UInt32 contentHash) : base(database, id, contentHash)
    {
      BasisSurface = basisSurface_1;
      OuterBoundary = outerBoundary_2;
      InnerBoundaries = innerBoundaries_3;
    }
    public static IfcCurveBoundedPlane Spawn(IfcDatabase db, Entry<IfcId> basisSurface_1, Entry<IfcId> outerBoundary_2, Entry<ReadOnlyCollection<IfcId>> innerBoundaries_3)
    {
      var h = ComputeContentHash(basisSurface_1, outerBoundary_2, innerBoundaries_3);
      // The probe has a null database and a null id, so ExistingIfcId can match on hash and
      // content without the probe itself being stored.
      var ids = db.ExistingIfcId(new IfcCurveBoundedPlane(null, IfcId.Null, basisSurface_1, outerBoundary_2, innerBoundaries_3, h));
      // When several stored objects match, the smallest numeric id wins; for example, matches with
      // ids 12 and 7 return object 7.
      if (ids != null) return (IfcCurveBoundedPlane)db.GetObject(new IfcId(ids.Select(x => x.Id).Min()));
      // The new id is one above the database's current maximum, so a maximum of 40 gives id 41.
      IfcCurveBoundedPlane s = new IfcCurveBoundedPlane(db, new IfcId(db.MaxIfcId() + 1), basisSurface_1, outerBoundary_2, innerBoundaries_3, h);
      s.AddToDatabase();
      return s;
    }
    public static (bool, IfcBase) TryCurveBoundedPlaneFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
    {
      bool ok = true;
      string s;
      // A record with fewer than three fields gets "$" for each missing one, so the parser runs on
      // every position instead of indexing past the list.
      s = (0 < data.Count) ? data[0] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> basisSurface_1)) 
      {
        ok = false; Messages.Handle(Messages.Type.Error, $"IfcCurveBoundedPlane {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s}");
        // A field that fails to parse falls back to a null entry and clears ok, but parsing goes
        // on so that each bad field is reported and an object is still built.
        basisSurface_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = (1 < data.Count) ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> outerBoundary_2)) 
      {
        ok = false; Messages.Handle(Messages.Type.Error, $"IfcCurveBoundedPlane {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s}");
        outerBoundary_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = (2 < data.Count) ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> innerBoundaries_3)) 
      {
        ok = false; Messages.Handle(Messages.Type.Error, $"IfcCurveBoundedPlane {id.ToIfcString()} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {s}");
        // The failed set falls back to the shared empty collection rather than a null value.
        innerBoundaries_3 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      // The public constructor registers the object even when ok is false, and the flag is
      // returned to the caller alongside it.
      IfcBase ifcBase = new IfcCurveBoundedPlane(database, id, basisSurface_1, outerBoundary_2, innerBoundaries_3);
      return (ok, ifcBase);
    }
    /// <summary>
    /// Writes the fields in the same order that the parser reads them from the record.
    /// </summary>
    public override string ToString() => IfcId.ToIfcString() + "= IFCCURVEBOUNDEDPLANE(" +
      BasisSurface.ToIfcString() + "," +
      OuterBoundary.ToIfcString() + "," +
      InnerBoundaries.ToIfcString() + ");";
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      // A reference is yielded only when the entry holds a value and that id is not null.
      if (BasisSurface.Data == DataEntry.Value) { var id = BasisSurface.Value; if (!id.IsNull) yield return BasisSurface.Value; };
      if (OuterBoundary.Data == DataEntry.Value) { var id = OuterBoundary.Value; if (!id.IsNull) yield return OuterBoundary.Value; };
      if (InnerBoundaries.Data == DataEntry.Value)
        if (InnerBoundaries.Value != null) foreach (var id in InnerBoundaries.Value.Where(x => !x.IsNull)) yield return id;
      yield break;
    }
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      // The object's own id and each reference are translated through map, and the public
      // constructor registers the result in other.
      var idcopy = IfcId.IfcIdCopy(map);
      var basisSurface_1 = (BasisSurface.IfcIdCopy(map));
      var outerBoundary_2 = (OuterBoundary.IfcIdCopy(map));
      var innerBoundaries_3 = (InnerBoundaries.IfcIdCopy(map));
      new IfcCurveBoundedPlane(other, idcopy, basisSurface_1, outerBoundary_2, innerBoundaries_3);
    }
    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
    {
      // An object that is already mapped is skipped, so a shared reference is copied only once and
      // revisits during recursion end here.
      if (!map.ContainsKey(IfcId))
      {
        // The references are spawned into the target first, so the hash and the probe below use
        // target-side ids.
        var basisSurface_1 = (BasisSurface.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map));
        var outerBoundary_2 = (OuterBoundary.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map));
        var innerBoundaries_3 = (InnerBoundaries.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map));
        var h = ComputeContentHash(basisSurface_1, outerBoundary_2, innerBoundaries_3);
        var ids = target.ExistingIfcId(new IfcCurveBoundedPlane(null, IfcId.Null, basisSurface_1, outerBoundary_2, innerBoundaries_3, h));
        if (ids!= null)
        {
          // Candidates are tried in ascending id order. A matching hash alone is not enough,
          // because DeepEquals also compares referenced structures and add-ons.
          foreach (var id in ids.OrderBy(x=>x.Id))
          {
            var found = (IfcCurveBoundedPlane)target.GetObject(id);
            if (DeepEquals(thisAddOns,found, targetAddOns, false))
            {
              map.Add(this.IfcId, id);
              return;
            }
          }
        }
        var n = new IfcCurveBoundedPlane(target, new IfcId(target.MaxIfcId() + 1), basisSurface_1, outerBoundary_2, innerBoundaries_3, h);
        n.AddToDatabase();
        map.Add(IfcId, n.IfcId);
        // Add-ons attached to this object in the source are spawned onto the new copy with its id
        // as the hook. The reuse path above skips this step, because DeepEquals has already
        // matched the add-on lists.
        if (thisAddOns.TryGetValue(this.IfcId, out var l1))
        {
          if (l1 != null) foreach (var x in l1.Select(id=>Database.GetObject(id)).Where(x=>x!=null)) x.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, n.IfcId);
        }
      }
    }
    /// <summary>
    /// Nothing is spawned when this entity is reached as an add-on, and AddOnTo reports no hosts
    /// for it.
    /// </summary>
    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
    {
    }
    public override bool SameData(IIfcBase item) => SameContent(item);
    public override bool SameContent(IIfcBase item)
    {
      if (item == null) return false;
      // The two single references are compared with ==, and the inner boundaries use the
      // express-set comparison.
      if (item is IfcCurveBoundedPlane obj) 
        return (BasisSurface == obj.BasisSurface &&
          OuterBoundary == obj.OuterBoundary &&
          InnerBoundaries.ContentEqualsExpressSet(obj.InnerBoundaries));
      return false;
    }
    static UInt32 ComputeContentHash(Entry<IfcId> basisSurface_1, Entry<IfcId> outerBoundary_2, Entry<ReadOnlyCollection<IfcId>> innerBoundaries_3)
    {
      // Folds in the same fields as SameContent, with the inner boundaries hashed through the
      // express-set variant.
      var h = new Crc32();
      h.Add(basisSurface_1);
      h.Add(outerBoundary_2);
      h.AddExpressSet(innerBoundaries_3);
      return h.Inverse;
    }
    public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      var h = new Crc32();
      // Unlike the content hash, this folds in the deep hashes of the referenced objects, so equal
      // results need equal referenced structures and not just equal ids.
      h.AddDeepHash(Database, BasisSurface, addOns);
      h.AddDeepHash(Database, OuterBoundary, addOns);
      h.AddDeepHashExpressSet(Database, InnerBoundaries, addOns);
      // If the add-on map is missing or has no entry for this id, a null list is passed on.
      var l = (addOns != null && addOns.TryGetValue(this.IfcId, out var l2)) ? (l2 as List<IfcId>) : null;
      h.Add(Database.DeepHashExpressSet(l, addOns, true));
      return h.Inverse;
    }
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null) return false;
      if (item is IfcCurveBoundedPlane obj)
      {
        // Each field is compared across the two databases, and the method returns false at the
        // first mismatch.
        if (!Database.DeepEquals(BasisSurface, thisAddOns, obj.Database, obj.BasisSurface, itemAddOns)) return false;
        if (!Database.DeepEquals(OuterBoundary, thisAddOns, obj.Database, obj.OuterBoundary, itemAddOns)) return false;
        if (!Database.DeepEqualsExpressSet(InnerBoundaries, thisAddOns, obj.Database, obj.InnerBoundaries, itemAddOns)) return false;
        var l1 = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var l1value)) ? (l1value as List<IfcId>) : null;
        var l2 = (itemAddOns != null && itemAddOns.TryGetValue(obj.IfcId, out var l2value)) ? (l2value as List<IfcId>) : null;
        // The add-on lists are compared last, so two planes with identical geometry but different
        // attached add-ons are not deep-equal.
        if (!Database.DeepEqualsExpressSet(l1, thisAddOns, obj.Database, l2, itemAddOns, true)) return false;
        return true;
      }
      return false;
    }
  }
}
