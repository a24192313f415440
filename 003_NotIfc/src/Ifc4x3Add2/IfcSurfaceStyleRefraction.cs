/*
 * Models a surface-style refraction item holding two optional double values, a refraction index
 * and a dispersion factor. Construction, Spawn-based reuse, parsing and CRC32 content hashing
 * follow the same pattern as the lighting item. No attribute is a reference, so copying keeps both
 * values as they are and deep comparison falls back to plain value checks plus the add-on set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
namespace NotIfc.Ifc4x3Add2
{
public sealed class IfcSurfaceStyleRefraction : IfcPresentationItem, IIfcSurfaceStyleElementSelect, IIfcBase , IEquatable<IIfcBase>
{
// explicit attributes
public readonly Entry<double> RefractionIndex;
public readonly Entry<double> DispersionFactor;

override public IfcClassId ClassId()
{
return IfcClassId.IfcSurfaceStyleRefraction;
}

 
/// <summary>
/// Computes the hash, then registers the object under the given id without checking for duplicates.
/// </summary>
public IfcSurfaceStyleRefraction(IfcDatabase database, IfcId id, Entry<double> refractionIndex_1, Entry<double> dispersionFactor_2) : 
    this(database, id, refractionIndex_1, dispersionFactor_2, ComputeContentHash(refractionIndex_1, dispersionFactor_2))
{
    AddToDatabase();
}

/// <summary>
/// Leaves registration to the caller, so Spawn can build an unregistered lookup probe.
/// </summary>
private IfcSurfaceStyleRefraction(IfcDatabase database, IfcId id, Entry<double> refractionIndex_1, Entry<double> dispersionFactor_2, uint contentHash) : 
    base(database, id, contentHash)
{
    this.RefractionIndex = refractionIndex_1; this.DispersionFactor = dispersionFactor_2; }
 
/// <summary>
/// Reuses the smallest-id object with equal content; otherwise it takes MaxIfcId() + 1 and
/// registers the new object.
/// </summary>
public static IfcSurfaceStyleRefraction Spawn(IfcDatabase db, Entry<double> refractionIndex_1, Entry<double> dispersionFactor_2 ) 
{
    uint contentHash = ComputeContentHash(refractionIndex_1, dispersionFactor_2);
    IEnumerable<IfcId> existingIfcIds = db.ExistingIfcId(new IfcSurfaceStyleRefraction(default, NotIfc.IfcId.Null, refractionIndex_1, dispersionFactor_2, contentHash));
    if (existingIfcIds != null) return (IfcSurfaceStyleRefraction) db.GetObject(new IfcId(existingIfcIds.Select(x => x.Id).Min()));
    var newIfcSurfaceStyleRefraction = new IfcSurfaceStyleRefraction(db, new IfcId(db.MaxIfcId() + 1), refractionIndex_1, dispersionFactor_2, contentHash);
    newIfcSurfaceStyleRefraction.AddToDatabase();
    return newIfcSurfaceStyleRefraction;
}
/// <summary>
/// Absent attributes are read as "$". A failed parse logs an error, sets ok to false and falls back
/// to a null entry with value 0, and the object is still created and registered.
/// </summary>
public static (bool, IfcBase) TrySurfaceStyleRefractionFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
{
  string s;
  bool ok = true;
  s = (0<data.Count) ? data[0] : "$";
  if (!ImportIO.TryFromIfcString(s, out Entry<double> refractionIndex_1)) {ok = false; Messages.Handle(Messages.Type.Error, $"IfcSurfaceStyleRefraction {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {s}"); refractionIndex_1 = new(DataEntry.Null,0);}
  s = (1<data.Count) ? data[1] : "$";
  if (!ImportIO.TryFromIfcString(s, out Entry<double> dispersionFactor_2)) {ok = false; Messages.Handle(Messages.Type.Error, $"IfcSurfaceStyleRefraction {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {s}"); dispersionFactor_2 = new(DataEntry.Null,0);}
  return (ok, new IfcSurfaceStyleRefraction(database, id, refractionIndex_1, dispersionFactor_2));
}

public override string ToString()
{
  return $"{ImportIO.ToIfcString(IfcId)}= IFCSURFACESTYLEREFRACTION({ImportIO.ToIfcString(this.RefractionIndex)},{ImportIO.ToIfcString(this.DispersionFactor)});";
}

/// <summary>
/// Both attributes are plain numbers, so there are no references to report.
/// </summary>
public override IEnumerable<IfcId> ReferencedIfcIds()
{
    yield break ;
}

/// <summary>
/// Only the object's own id is remapped; the two doubles are copied unchanged into the new object
/// in other.
/// </summary>
public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
{
    var newId = this.IfcId.IfcIdCopy(map);
    var newRefractionIndex_1 = RefractionIndex; var newDispersionFactor_2 = DispersionFactor; 
    new IfcSurfaceStyleRefraction(other, newId, newRefractionIndex_1, newDispersionFactor_2);
}

public override bool SameData(IIfcBase item)
{
    return SameContent(item);
}
/// <summary>
/// Both entries must compare equal; id and database play no part.
/// </summary>
public override bool SameContent(IIfcBase item)
{
    if (item == null) return false;
    if (!(item is IfcSurfaceStyleRefraction x)) return false;
    if (RefractionIndex != x.RefractionIndex) return false;
    if (DispersionFactor != x.DispersionFactor) return false;
    return true;
}

/// <summary>
/// Hashes the refraction index before the dispersion factor, matching the constructor's order.
/// </summary>
private static uint ComputeContentHash(Entry<double> refractionIndex_1, Entry<double> dispersionFactor_2)
{
    var contentHash = new Crc32();
    ImportIO.Add(contentHash, refractionIndex_1);
    ImportIO.Add(contentHash, dispersionFactor_2);
    return contentHash.Inverse;
}

override public IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
/// <summary>
/// Without references the deep hash adds no lookups. It hashes the two values directly, then the
/// add-on set found under this id.
/// </summary>
public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
{
    var res = new Crc32();
    ImportIO.Add(res, RefractionIndex);
    ImportIO.Add(res, DispersionFactor);
    var myAddOn = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> val) ? val : null;
    res.Add(SharedDeepComparison.DeepHashExpressSet(Database, myAddOn, addOns, true));
    return res.Inverse;
}
/// <summary>
/// The two values must be equal, and then the add-on sets of both objects must match across their
/// databases.
/// </summary>
public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
{
    if (item == null) return false;
    if (!(item is IfcSurfaceStyleRefraction v)) return false;
    if (RefractionIndex != v.RefractionIndex) return false;
    if (DispersionFactor != v.DispersionFactor) return false;
    var thisMyAddOn = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisVal) ? thisVal : null;
    var itemMyAddOn = itemAddOns != null && itemAddOns.TryGetValue(v.IfcId, out var itemVal) ? itemVal : null;
    if (!SharedDeepComparison.DeepEqualsExpressSet(Database, thisMyAddOn, thisAddOns, v.Database, itemMyAddOn, itemAddOns, true)) return false;
    return true;
}
}
}
