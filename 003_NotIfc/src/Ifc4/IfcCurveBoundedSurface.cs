/*
 * Holds one curve-bounded surface as a basis surface reference, a set of boundary references and
 * an ImplicitOuter flag. Objects come from parsing a record, from Spawn, which reuses a stored
 * object with equal content, or from copies into another database. The hash from
 * ComputeContentHash is kept with the object and combined with SameContent for duplicate lookups.
 * Only the two reference fields are translated during copying; the flag is carried over unchanged.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4
{
  public sealed class IfcCurveBoundedSurface : IfcBoundedSurface
  {
    public override IfcClassId ClassId() => IfcClassId.IfcCurveBoundedSurface;
    public readonly Entry<IfcId> BasisSurface;
    public readonly Entry<ReadOnlyCollection<IfcId>> Boundaries;
    public readonly Entry<Boolean> ImplicitOuter;
    /// <summary>
    /// Registers the new object in the database as part of construction, after computing its
    /// content hash.
    /// </summary>
    public IfcCurveBoundedSurface(IfcDatabase database, IfcId id, Entry<IfcId> basisSurface_1, Entry<ReadOnlyCollection<IfcId>> boundaries_2, Entry<Boolean> implicitOuter_3) : this(database, id, basisSurface_1, boundaries_2, implicitOuter_3, ComputeContentHash(basisSurface_1, boundaries_2, implicitOuter_3)) { AddToDatabase(); }
    /// <summary>
    /// Only assigns the fields and the hash, which lets callers create lookup probes that are never
    /// stored.
    /// </summary>
    IfcCurveBoundedSurface(IfcDatabase database, IfcId id, Entry<IfcId> basisSurface_1, Entry<ReadOnlyCollection<IfcId>> boundaries_2, Entry<Boolean> implicitOuter_3, UInt32 contentHash) : base(database, id, contentHash)
    {
      BasisSurface = basisSurface_1;
      Boundaries = boundaries_2;
      ImplicitOuter = implicitOuter_3;
    }
    public static IfcCurveBoundedSurface Spawn(IfcDatabase db, Entry<IfcId> basisSurface_1, Entry<ReadOnlyCollection<IfcId>> boundaries_2, Entry<Boolean> implicitOuter_3)
    {
      var h = ComputeContentHash(basisSurface_1, boundaries_2, implicitOuter_3);
      // The probe with a null database and id is used only for matching by hash and content.
      var ids = db.ExistingIfcId(new IfcCurveBoundedSurface(null, IfcId.Null, basisSurface_1, boundaries_2, implicitOuter_3, h));
      // When there are several matches, the lowest id is chosen; ids 9 and 15 yield object 9.
      if (ids != null) return (IfcCurveBoundedSurface)db.GetObject(new IfcId(ids.Select(x => x.Id).Min()));
      // The new id is the current maximum plus one.
      IfcCurveBoundedSurface s = new IfcCurveBoundedSurface(db, new IfcId(db.MaxIfcId() + 1), basisSurface_1, boundaries_2, implicitOuter_3, h);
      s.AddToDatabase();
      return s;
    }
    public static (bool, IfcBase) TryCurveBoundedSurfaceFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
    {
      bool ok = true;
      string s;
      // A missing field is read as "$", so a truncated record still goes through each parse.
      s = (0 < data.Count) ? data[0] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> basisSurface_1)) 
      {
        ok = false; Messages.Handle(Messages.Type.Error, $"IfcCurveBoundedSurface {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s}");
        // On failure the field falls back to a null entry, ok becomes false, and the remaining
        // fields are still parsed.
        basisSurface_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = (1 < data.Count) ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> boundaries_2)) 
      {
        ok = false; Messages.Handle(Messages.Type.Error, $"IfcCurveBoundedSurface {id.ToIfcString()} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {s}");
        boundaries_2 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      s = (2 < data.Count) ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<Boolean> implicitOuter_3)) 
      {
        ok = false; Messages.Handle(Messages.Type.Error, $"IfcCurveBoundedSurface {id.ToIfcString()} : Cannot parse Entry<bool> from {s}");
        // A failed flag falls back to a null entry holding false.
        implicitOuter_3 = new Entry<Boolean>(DataEntry.Null, false);
      }
      // The object is registered here whether or not every field parsed.
      IfcBase ifcBase = new IfcCurveBoundedSurface(database, id, basisSurface_1, boundaries_2, implicitOuter_3);
      return (ok, ifcBase);
    }
    public override string ToString() => IfcId.ToIfcString() + "= IFCCURVEBOUNDEDSURFACE(" +
      BasisSurface.ToIfcString() + "," +
      Boundaries.ToIfcString() + "," +
      ImplicitOuter.ToIfcString() + ");";
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      // Only non-null basis and boundary ids are yielded; ImplicitOuter holds no reference.
      if (BasisSurface.Data == DataEntry.Value) { var id = BasisSurface.Value; if (!id.IsNull) yield return BasisSurface.Value; };
      if (Boundaries.Data == DataEntry.Value)
        if (Boundaries.Value != null) foreach (var id in Boundaries.Value.Where(x => !x.IsNull)) yield return id;
      yield break;
    }
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      var idcopy = IfcId.IfcIdCopy(map);
      var basisSurface_1 = (BasisSurface.IfcIdCopy(map));
      var boundaries_2 = (Boundaries.IfcIdCopy(map));
      // The flag holds no id, so it is passed through as is while the references go through map.
      new IfcCurveBoundedSurface(other, idcopy, basisSurface_1, boundaries_2, ImplicitOuter);
    }
    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
    {
      // An already-mapped source object is skipped, which stops repeated copying of shared
      // references.
      if (!map.ContainsKey(IfcId))
      {
        var basisSurface_1 = (BasisSurface.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map));
        // The boundaries are spawned into the target before hashing, so the lookup uses translated
        // ids.
        var boundaries_2 = (Boundaries.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map));
        var h = ComputeContentHash(basisSurface_1, boundaries_2, ImplicitOuter);
        var ids = target.ExistingIfcId(new IfcCurveBoundedSurface(null, IfcId.Null, basisSurface_1, boundaries_2, ImplicitOuter, h));
        if (ids!= null)
        {
          // Candidates are tried from the lowest id upward, and the first deep-equal one is mapped
          // and reused.
          foreach (var id in ids.OrderBy(x=>x.Id))
          {
            var found = (IfcCurveBoundedSurface)target.GetObject(id);
            if (DeepEquals(thisAddOns,found, targetAddOns, false))
            {
              map.Add(this.IfcId, id);
              return;
            }
          }
        }
        var n = new IfcCurveBoundedSurface(target, new IfcId(target.MaxIfcId() + 1), basisSurface_1, boundaries_2, ImplicitOuter, h);
        n.AddToDatabase();
        map.Add(IfcId, n.IfcId);
        // Only a newly created copy receives this object's add-ons, hooked to the new id.
        if (thisAddOns.TryGetValue(this.IfcId, out var l1))
        {
          if (l1 != null) foreach (var x in l1.Select(id=>Database.GetObject(id)).Where(x=>x!=null)) x.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, n.IfcId);
        }
      }
    }
    /// <summary>
    /// Nothing is spawned when this entity is reached as an add-on.
    /// </summary>
    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
    {
    }
    public override bool SameData(IIfcBase item) => SameContent(item);
    public override bool SameContent(IIfcBase item)
    {
      if (item == null) return false;
      // The boundaries are compared as an express set, and the flag is compared directly.
      if (item is IfcCurveBoundedSurface obj) 
        return (BasisSurface == obj.BasisSurface &&
          Boundaries.ContentEqualsExpressSet(obj.Boundaries) &&
          ImplicitOuter == obj.ImplicitOuter);
      return false;
    }
    static UInt32 ComputeContentHash(Entry<IfcId> basisSurface_1, Entry<ReadOnlyCollection<IfcId>> boundaries_2, Entry<Boolean> implicitOuter_3)
    {
      // Covers the same three fields as SameContent, in the same order.
      var h = new Crc32();
      h.Add(basisSurface_1);
      h.AddExpressSet(boundaries_2);
      h.Add(implicitOuter_3);
      return h.Inverse;
    }
    public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      var h = new Crc32();
      h.AddDeepHash(Database, BasisSurface, addOns);
      h.AddDeepHashExpressSet(Database, Boundaries, addOns);
      // The flag is hashed directly because it refers to no other object.
      h.Add(ImplicitOuter);
      var l = (addOns != null && addOns.TryGetValue(this.IfcId, out var l2)) ? (l2 as List<IfcId>) : null;
      // The add-on list for this id, or null when there is none, contributes its own deep hash.
      h.Add(Database.DeepHashExpressSet(l, addOns, true));
      return h.Inverse;
    }
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null) return false;
      if (item is IfcCurveBoundedSurface obj)
      {
        if (!Database.DeepEquals(BasisSurface, thisAddOns, obj.Database, obj.BasisSurface, itemAddOns)) return false;
        if (!Database.DeepEqualsExpressSet(Boundaries, thisAddOns, obj.Database, obj.Boundaries, itemAddOns)) return false;
        // The flag needs no database lookup, so it is compared directly between the two objects.
        if (ImplicitOuter != obj.ImplicitOuter) return false;
        var l1 = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var l1value)) ? (l1value as List<IfcId>) : null;
        var l2 = (itemAddOns != null && itemAddOns.TryGetValue(obj.IfcId, out var l2value)) ? (l2value as List<IfcId>) : null;
        // Differing add-on lists make the objects unequal even when their geometry fields match.
        if (!Database.DeepEqualsExpressSet(l1, thisAddOns, obj.Database, l2, itemAddOns, true)) return false;
        return true;
      }
      return false;
    }
  }
}
