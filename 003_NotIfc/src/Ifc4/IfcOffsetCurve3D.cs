/*
 * Represents an offset-curve entity made of a reference to a basis curve, a distance, a
 * self-intersect flag and a reference to a direction. It is read from positional text, written
 * back as a STEP-style line, and copied between databases. A CRC32 content hash over the four
 * entries lets Spawn and SpawnDeepCopyTo look for an equal entity before allocating a new id at
 * MaxIfcId()+1. The public constructor registers the object through AddToDatabase. The private one
 * only fills fields, so it can build unregistered probe objects for ExistingIfcId.
 */
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
 public sealed class IfcOffsetCurve3D : IfcCurve
 {
  /// <summary>
  /// Reference entry; ReferencedIfcIds reports it only when its Data is Value and the id is
  /// non-null.
  /// </summary>
  public readonly Entry<IfcId> BasisCurve;
  public readonly Entry<double> Distance;
  public readonly Entry<LOGICAL> SelfIntersect;
  /// <summary>
  /// Second reference entry, treated like BasisCurve in every copy, hash and comparison method.
  /// </summary>
  public readonly Entry<IfcId> RefDirection;
  
  public override IfcClassId ClassId()
  {
   return IfcClassId.IfcOffsetCurve3D;
  }
  
  /// <summary>
  /// Computes the content hash from the four entries, delegates to the private constructor, then
  /// registers the object; parsing and AddCopyTo create instances through here.
  /// </summary>
  public IfcOffsetCurve3D(IfcDatabase database, IfcId id, Entry<IfcId> basisCurve_1, Entry<double> distance_2, Entry<LOGICAL> selfIntersect_3, Entry<IfcId> refDirection_4) : this(database, id, basisCurve_1, distance_2, selfIntersect_3, refDirection_4, ComputeContentHash(basisCurve_1, distance_2, selfIntersect_3, refDirection_4))
  {
   AddToDatabase();
  }

  /// <summary>
  /// Sets fields without registering, so callers can build a probe with a null database and
  /// IfcId.Null just to query ExistingIfcId.
  /// </summary>
  IfcOffsetCurve3D(IfcDatabase database, IfcId id, Entry<IfcId> basisCurve_1, Entry<double> distance_2, Entry<LOGICAL> selfIntersect_3, Entry<IfcId> refDirection_4, uint contentHash) : base(database, id, contentHash)
  {
   BasisCurve = basisCurve_1;
   Distance = distance_2;
   SelfIntersect = selfIntersect_3;
   RefDirection = refDirection_4;
  }

  public static IfcOffsetCurve3D Spawn(IfcDatabase db, Entry<IfcId> basisCurve_1, Entry<double> distance_2, Entry<LOGICAL> selfIntersect_3, Entry<IfcId> refDirection_4)
  {
   
   var hash = ComputeContentHash(basisCurve_1, distance_2, selfIntersect_3, refDirection_4);
   // The probe carries the hash and entries but is never added to db.
   var matchingItems = db.ExistingIfcId(new IfcOffsetCurve3D(null, IfcId.Null, basisCurve_1, distance_2, selfIntersect_3, refDirection_4, hash));
   if (matchingItems != null)
   {
    // When matches exist the smallest id wins, e.g. matches 12 and 7 give 7, so the same result
    // comes back for the same set of matches.
    return (IfcOffsetCurve3D)db.GetObject(new IfcId(matchingItems.Select(x => x.Id).Min()));
   }
   // No match: the new id is one above the current maximum, e.g. 41 gives 42; the private
   // constructor does not register, hence the explicit AddToDatabase.
   var item = new IfcOffsetCurve3D(db, new IfcId(db.MaxIfcId()+1), basisCurve_1, distance_2, selfIntersect_3, refDirection_4, hash);
   item.AddToDatabase();
   return item;
  }

  /// <summary>
  /// Each failed attribute parse logs an error, clears success and substitutes a null entry. The
  /// entity is still built and registered, and the caller learns of the failure only from the
  /// returned flag.
  /// </summary>
  public static (bool, IfcBase) TryOffsetCurve3DFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId, List<string> data)
  {
   bool success = true;
   // Positions beyond data.Count are read as the text "$", e.g. with two items positions 2 and 3
   // both read "$".
   var txt = 0 < data.Count ? data[0] : "$";
   if (!txt.TryFromIfcString(out Entry<IfcId> basisCurve_1))
   {
    success = false;
    Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcOffsetCurve3D " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + txt);
    basisCurve_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
   }
   txt = 1 < data.Count ? data[1] : "$";
   if (!txt.TryFromIfcString(out Entry<double> distance_2))
   {
    success = false;
    Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcOffsetCurve3D " + id.ToIfcString() + " : Cannot parse Entry<double> from " + txt);
    distance_2 = new Entry<double>(DataEntry.Null, 0d);
   }
   txt = 2 < data.Count ? data[2] : "$";
   if (!txt.TryFromIfcString(out Entry<LOGICAL> selfIntersect_3))
   {
    success = false;
    Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcOffsetCurve3D " + id.ToIfcString() + " : Cannot parse Entry<LOGICAL> from " + txt);
    selfIntersect_3 = new Entry<LOGICAL>(DataEntry.Null, LOGICAL.NULL);
   }
   txt = 3 < data.Count ? data[3] : "$";
   if (!txt.TryFromIfcString(out Entry<IfcId> refDirection_4))
   {
    success = false;
    Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcOffsetCurve3D " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + txt);
    refDirection_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
   }
   return (success, new IfcOffsetCurve3D(database, id, basisCurve_1, distance_2, selfIntersect_3, refDirection_4));
  }
  
  public override string ToString() { return this.IfcId.ToIfcString() + "= IFCOFFSETCURVE3D(" + BasisCurve.ToIfcString() + "," + Distance.ToIfcString() + "," + SelfIntersect.ToIfcString() + "," + RefDirection.ToIfcString() + ");";  }
  
  /// <summary>
  /// Distance and SelfIntersect hold no ids, so only the two reference entries can be yielded.
  /// </summary>
  public override IEnumerable<IfcId> ReferencedIfcIds()
  {
   if (this.BasisCurve.Data == DataEntry.Value)
   {
    var x = this.BasisCurve.Value;
    if (!x.IsNull)
    {
     yield return this.BasisCurve.Value;
    }
   }
   if (this.RefDirection.Data == DataEntry.Value)
   {
    var x = this.RefDirection.Value;
    if (!x.IsNull)
    {
     yield return this.RefDirection.Value;
    }
   }
  }
  
  /// <summary>
  /// Remaps this id and both references through map; plain values are reused, and the public
  /// constructor registers the copy in other.
  /// </summary>
  public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
  {
   var i_0 = this.IfcId.IfcIdCopy(map);
   var basisCurve_1 = this.BasisCurve.IfcIdCopy(map);
   var refDirection_4 = this.RefDirection.IfcIdCopy(map);
   new IfcOffsetCurve3D(other,i_0,basisCurve_1,this.Distance,this.SelfIntersect,refDirection_4);
  }

  /// <summary>
  /// map records source id to target id, so a source entity already present in map is skipped.
  /// </summary>
  public override void SpawnDeepCopyTo(Dictionary<IfcId,IfcId> map, Dictionary<IfcId,List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId,List<IfcId>> targetAddOns)
  {
   if (map.ContainsKey(this.IfcId))
   {
    // Nothing to do
   }
   else
   {
    // Referenced entities are spawned first so the hash and probe below are built from target-side
    // ids.
    var basisCurve_1 = this.BasisCurve.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
    var refDirection_4 = this.RefDirection.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
    var hash = ComputeContentHash(basisCurve_1, Distance, SelfIntersect, refDirection_4);
    var matchingItems = target.ExistingIfcId(new IfcOffsetCurve3D(null, IfcId.Null, basisCurve_1, Distance, SelfIntersect, refDirection_4, hash));
    if (matchingItems != null)
    {
     // Candidates are tried in ascending id order and the first one DeepEquals accepts is reused,
     // so an equal hash alone never causes reuse.
     foreach (var mid in matchingItems.OrderBy(x => x.Id))
     {
      var mitem = (IfcOffsetCurve3D)target.GetObject(mid);
      if (DeepEquals(thisAddOns, mitem, targetAddOns, false))
      {
       map.Add(IfcId,mid);
       return; // success
      }
     }
    }
    var item = new IfcOffsetCurve3D(target, new IfcId(target.MaxIfcId()+1), basisCurve_1, Distance, SelfIntersect, refDirection_4, hash);
    item.AddToDatabase();
    // The mapping is recorded before add-ons are spawned, so revisiting this source entity during
    // that step finds it in map and does nothing.
    map.Add(IfcId,item.IfcId);

    // Add-ons hooked to the source id are spawned onto the new item; ids whose objects cannot be
    // found are skipped.
    if (thisAddOns.TryGetValue(this.IfcId,out List<IfcId> ids) && ids != null)
    {
     var addOnObjs = ids.Select(id => Database.GetObject(id)).Where(x => x!=null);
     foreach (var addOn in addOnObjs)
     {
      addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, item.IfcId);
     }
    }
   }
  }

  /// <summary>
  /// Empty body; AddOnTo also reports no hooks for this entity.
  /// </summary>
  public override void SpawnAddOnTo(Dictionary<IfcId,IfcId> map, Dictionary<IfcId,List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId,List<IfcId>> targetAddOns, IfcId hookId)
  {
  }
  
  public override bool SameData(IIfcBase item)
  {
   return SameContent(item);
  }
  
  /// <summary>
  /// References are compared by id only; DeepEquals compares what they point to.
  /// </summary>
  public override bool SameContent(IIfcBase item)
  {
   if (item == null)
   {
    return false;
   }
   var cItem = item as IfcOffsetCurve3D;
   if (cItem == null)
   {
    return false;
   }
   if (this.BasisCurve != cItem.BasisCurve) { return false; }
   if (this.Distance != cItem.Distance) { return false; }
   if (this.SelfIntersect != cItem.SelfIntersect) { return false; }
   if (this.RefDirection != cItem.RefDirection) { return false; }
   
   return true;
  }
  
  /// <summary>
  /// Spawn and SpawnDeepCopyTo feed this the same four values their probe holds, in attribute
  /// order.
  /// </summary>
  static uint ComputeContentHash(Entry<IfcId> basisCurve_1, Entry<double> distance_2, Entry<LOGICAL> selfIntersect_3, Entry<IfcId> refDirection_4)
  {
   var x = new Obtevia.Crc32();
   ImportIO.Add(x, basisCurve_1);
   ImportIO.Add(x, distance_2);
   ImportIO.Add(x, selfIntersect_3);
   ImportIO.Add(x, refDirection_4);
   return x.Inverse;
  }
  
  public override IEnumerable<IfcId> AddOnTo()
  {
   return Enumerable.Empty<IfcId>();
  }

  /// <summary>
  /// References are hashed through the entities they point to, and the add-on set for this id is
  /// folded in. Two entities in different databases with different ids but equal referenced content
  /// can therefore hash alike.
  /// </summary>
  public override uint DeepHash(Dictionary<IfcId,List<IfcId>> addOns, bool callAsAddOn)
  {
   var x = new Obtevia.Crc32();
   ImportDeepComparison.AddDeepHash(x, Database, BasisCurve, addOns);
   ImportIO.Add(x, Distance);
   ImportIO.Add(x, SelfIntersect);
   ImportDeepComparison.AddDeepHash(x, Database, RefDirection, addOns);
   
   List<IfcId> expr_addOns = null;
   if (addOns?.TryGetValue(this.IfcId, out var expr_ids) == true) { expr_addOns = expr_ids; }
   
   x.Add(SharedDeepComparison.DeepHashExpressSet(Database, expr_addOns, addOns, true));
   
   return x.Inverse;
  }
  
  /// <summary>
  /// Same order as DeepHash: references through each side's database, plain values directly, then
  /// the add-on lists of both ids; a null dictionary leaves that side's list null.
  /// </summary>
  public override bool DeepEquals(Dictionary<IfcId,List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId,List<IfcId>> itemAddOns, bool callAsAddOn)
  {
   if (item == null)
   {
    return false;
   }
   var cItem = item as IfcOffsetCurve3D;
   if (cItem == null)
   {
    return false;
   }
   
   if (ImportDeepComparison.DeepEquals(Database, this.BasisCurve, thisAddOns, cItem.Database, cItem.BasisCurve, itemAddOns) == false) { return false; }
   if (this.Distance != cItem.Distance) { return false; }
   if (this.SelfIntersect != cItem.SelfIntersect) { return false; }
   if (ImportDeepComparison.DeepEquals(Database, this.RefDirection, thisAddOns, cItem.Database, cItem.RefDirection, itemAddOns) == false) { return false; }
   
   List<IfcId> expr_addOns;
   expr_addOns = null;
   if (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var expr_ids) == true) { expr_addOns = expr_ids; }
   List<IfcId> expr_item_addOns;
   expr_item_addOns = null;
   if (itemAddOns != null && itemAddOns.TryGetValue(cItem.IfcId, out var expr_item_ids) == true) { expr_item_addOns = expr_item_ids; }
   
   if (SharedDeepComparison.DeepEqualsExpressSet(Database, expr_addOns, thisAddOns, cItem.Database, expr_item_addOns, itemAddOns, true) == false) { return false; }
   
   return true;
  }
 }
}
