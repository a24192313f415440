/*
 * Models a surface-style lighting item as four optional references to colour entities held in an
 * IfcDatabase. Objects come from three paths: the public constructor registers an object right
 * away; Spawn reuses an object with matching content or allocates the next free id; the parser
 * builds an object from attribute strings. A CRC32 content hash over the four entries is computed
 * before construction and passed to the base class. ReferencedIfcIds, AddCopyTo, DeepHash and
 * DeepEquals all follow the four references, so copying and structural comparison reach the linked
 * colour objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
namespace NotIfc.Ifc4x3Add2
{
public sealed class IfcSurfaceStyleLighting : IfcPresentationItem, IIfcSurfaceStyleElementSelect, IIfcBase , IEquatable<IIfcBase>
{
// explicit attributes
public readonly Entry<IfcId> DiffuseTransmissionColour;
/// <summary>
/// Like DiffuseTransmissionColour, each entry counts as a reference only when its Data is
/// DataEntry.Value and its id is not null.
/// </summary>
public readonly Entry<IfcId> DiffuseReflectionColour;
public readonly Entry<IfcId> TransmissionColour;
public readonly Entry<IfcId> ReflectanceColour;

override public IfcClassId ClassId()
{
return IfcClassId.IfcSurfaceStyleLighting;
}

 
/// <summary>
/// Chains to the private constructor with a freshly computed hash, then registers the object under
/// the given id. It does not look for existing duplicates, so the parser and AddCopyTo add objects
/// to the database as a side effect.
/// </summary>
public IfcSurfaceStyleLighting(IfcDatabase database, IfcId id, Entry<IfcId> diffuseTransmissionColour_1, Entry<IfcId> diffuseReflectionColour_2, Entry<IfcId> transmissionColour_3, Entry<IfcId> reflectanceColour_4) : 
    this(database, id, diffuseTransmissionColour_1, diffuseReflectionColour_2, transmissionColour_3, reflectanceColour_4, ComputeContentHash(diffuseTransmissionColour_1, diffuseReflectionColour_2, transmissionColour_3, reflectanceColour_4))
{
    AddToDatabase();
}

/// <summary>
/// Does not register the object. Spawn relies on this both for its lookup probe and for a new
/// object it registers explicitly afterwards.
/// </summary>
private IfcSurfaceStyleLighting(IfcDatabase database, IfcId id, Entry<IfcId> diffuseTransmissionColour_1, Entry<IfcId> diffuseReflectionColour_2, Entry<IfcId> transmissionColour_3, Entry<IfcId> reflectanceColour_4, uint contentHash) : 
    base(database, id, contentHash)
{
    this.DiffuseTransmissionColour = diffuseTransmissionColour_1; this.DiffuseReflectionColour = diffuseReflectionColour_2; this.TransmissionColour = transmissionColour_3; this.ReflectanceColour = reflectanceColour_4; }
 
/// <summary>
/// Returns an existing object with the same content if the database has one, otherwise creates one
/// at MaxIfcId() + 1. For example, if the largest id is 41, the new object gets 42.
/// </summary>
public static IfcSurfaceStyleLighting Spawn(IfcDatabase db, Entry<IfcId> diffuseTransmissionColour_1, Entry<IfcId> diffuseReflectionColour_2, Entry<IfcId> transmissionColour_3, Entry<IfcId> reflectanceColour_4 ) 
{
    uint contentHash = ComputeContentHash(diffuseTransmissionColour_1, diffuseReflectionColour_2, transmissionColour_3, reflectanceColour_4);
    // The probe has a default database and IfcId.Null and is never registered. It only carries the
    // content and hash into the lookup.
    IEnumerable<IfcId> existingIfcIds = db.ExistingIfcId(new IfcSurfaceStyleLighting(default, NotIfc.IfcId.Null, diffuseTransmissionColour_1, diffuseReflectionColour_2, transmissionColour_3, reflectanceColour_4, contentHash));
    // A non-null result is treated as a match. When several ids match, the smallest wins, so ids
    // {7, 3} return object 3.
    if (existingIfcIds != null) return (IfcSurfaceStyleLighting) db.GetObject(new IfcId(existingIfcIds.Select(x => x.Id).Min()));
    var newIfcSurfaceStyleLighting = new IfcSurfaceStyleLighting(db, new IfcId(db.MaxIfcId() + 1), diffuseTransmissionColour_1, diffuseReflectionColour_2, transmissionColour_3, reflectanceColour_4, contentHash);
    newIfcSurfaceStyleLighting.AddToDatabase();
    return newIfcSurfaceStyleLighting;
}
/// <summary>
/// Missing trailing attributes are read as "$". If only two strings are supplied,
/// TransmissionColour and ReflectanceColour are parsed from "$". A failed parse logs an error,
/// substitutes a null entry and clears ok, but the object is still built and registered.
/// </summary>
public static (bool, IfcBase) TrySurfaceStyleLightingFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
{
  string s;
  bool ok = true;
  s = (0<data.Count) ? data[0] : "$";
  if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> diffuseTransmissionColour_1)) {ok = false; Messages.Handle(Messages.Type.Error, $"IfcSurfaceStyleLighting {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}"); diffuseTransmissionColour_1 = new(DataEntry.Null,IfcId.Null);}
  s = (1<data.Count) ? data[1] : "$";
  if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> diffuseReflectionColour_2)) {ok = false; Messages.Handle(Messages.Type.Error, $"IfcSurfaceStyleLighting {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}"); diffuseReflectionColour_2 = new(DataEntry.Null,IfcId.Null);}
  s = (2<data.Count) ? data[2] : "$";
  if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> transmissionColour_3)) {ok = false; Messages.Handle(Messages.Type.Error, $"IfcSurfaceStyleLighting {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}"); transmissionColour_3 = new(DataEntry.Null,IfcId.Null);}
  s = (3<data.Count) ? data[3] : "$";
  if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> reflectanceColour_4)) {ok = false; Messages.Handle(Messages.Type.Error, $"IfcSurfaceStyleLighting {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}"); reflectanceColour_4 = new(DataEntry.Null,IfcId.Null);}
  return (ok, new IfcSurfaceStyleLighting(database, id, diffuseTransmissionColour_1, diffuseReflectionColour_2, transmissionColour_3, reflectanceColour_4));
}

/// <summary>
/// Writes the four attributes in declaration order, which is the same positional order the parser
/// reads them back.
/// </summary>
public override string ToString()
{
  return $"{ImportIO.ToIfcString(IfcId)}= IFCSURFACESTYLELIGHTING({ImportIO.ToIfcString(this.DiffuseTransmissionColour)},{ImportIO.ToIfcString(this.DiffuseReflectionColour)},{ImportIO.ToIfcString(this.TransmissionColour)},{ImportIO.ToIfcString(this.ReflectanceColour)});";
}

/// <summary>
/// Yields the set references in attribute order without removing duplicates. If two colours point
/// to the same id, that id is returned twice.
/// </summary>
public override IEnumerable<IfcId> ReferencedIfcIds()
{
    if (DiffuseTransmissionColour.Data == DataEntry.Value && !DiffuseTransmissionColour.Value.IsNull) yield return DiffuseTransmissionColour.Value;
    if (DiffuseReflectionColour.Data == DataEntry.Value && !DiffuseReflectionColour.Value.IsNull) yield return DiffuseReflectionColour.Value;
    if (TransmissionColour.Data == DataEntry.Value && !TransmissionColour.Value.IsNull) yield return TransmissionColour.Value;
    if (ReflectanceColour.Data == DataEntry.Value && !ReflectanceColour.Value.IsNull) yield return ReflectanceColour.Value;
}

/// <summary>
/// Remaps the object's own id and each reference through map. The public constructor then registers
/// the copy in other under the remapped id.
/// </summary>
public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
{
    var newId = this.IfcId.IfcIdCopy(map);
    var newDiffuseTransmissionColour_1 = DiffuseTransmissionColour.IfcIdCopy(map); var newDiffuseReflectionColour_2 = DiffuseReflectionColour.IfcIdCopy(map); var newTransmissionColour_3 = TransmissionColour.IfcIdCopy(map); var newReflectanceColour_4 = ReflectanceColour.IfcIdCopy(map); 
    new IfcSurfaceStyleLighting(other, newId, newDiffuseTransmissionColour_1, newDiffuseReflectionColour_2, newTransmissionColour_3, newReflectanceColour_4);
}

/// <summary>
/// Only the four entries matter here; the object's own id and database are ignored.
/// </summary>
public override bool SameData(IIfcBase item)
{
    return SameContent(item);
}
/// <summary>
/// Compares the raw entries, so two colour sets with identical content but different ids count as
/// different. DeepEquals is the method that follows the references instead.
/// </summary>
public override bool SameContent(IIfcBase item)
{
    if (item == null) return false;
    if (!(item is IfcSurfaceStyleLighting x)) return false;
    if (DiffuseTransmissionColour != x.DiffuseTransmissionColour) return false;
    if (DiffuseReflectionColour != x.DiffuseReflectionColour) return false;
    if (TransmissionColour != x.TransmissionColour) return false;
    if (ReflectanceColour != x.ReflectanceColour) return false;
    return true;
}

/// <summary>
/// Entries are fed in attribute order, so swapping two colours generally changes the hash. Any new
/// attribute must be added here in the same order as the constructors use.
/// </summary>
private static uint ComputeContentHash(Entry<IfcId> diffuseTransmissionColour_1, Entry<IfcId> diffuseReflectionColour_2, Entry<IfcId> transmissionColour_3, Entry<IfcId> reflectanceColour_4)
{
    var contentHash = new Crc32();
    ImportIO.Add(contentHash, diffuseTransmissionColour_1);
    ImportIO.Add(contentHash, diffuseReflectionColour_2);
    ImportIO.Add(contentHash, transmissionColour_3);
    ImportIO.Add(contentHash, reflectanceColour_4);
    return contentHash.Inverse;
}

/// <summary>
/// Returns nothing, so this item never registers itself as an add-on to other entities.
/// </summary>
override public IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
/// <summary>
/// Hashes each referenced entity's content through this database instead of its raw id, then mixes
/// in the hash of this object's own add-on set.
/// </summary>
public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
{
    var res = new Crc32();
    ImportDeepComparison.AddDeepHash(res, this.Database, this.DiffuseTransmissionColour, addOns);
    ImportDeepComparison.AddDeepHash(res, this.Database, this.DiffuseReflectionColour, addOns);
    ImportDeepComparison.AddDeepHash(res, this.Database, this.TransmissionColour, addOns);
    ImportDeepComparison.AddDeepHash(res, this.Database, this.ReflectanceColour, addOns);
    // When addOns is null or has no entry for this id, myAddOn is null and the add-on set hash is
    // taken over nothing.
    var myAddOn = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> val) ? val : null;
    res.Add(SharedDeepComparison.DeepHashExpressSet(Database, myAddOn, addOns, true));
    return res.Inverse;
}
/// <summary>
/// Resolves each reference in its own database, so objects in two databases can match even when
/// their ids differ. The add-on sets found under each object's id are compared last.
/// </summary>
public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
{
    if (item == null) return false;
    if (!(item is IfcSurfaceStyleLighting v)) return false;
    if (!ImportDeepComparison.DeepEquals(this.Database, this.DiffuseTransmissionColour, thisAddOns, v.Database, v.DiffuseTransmissionColour, itemAddOns)) return false;
    if (!ImportDeepComparison.DeepEquals(this.Database, this.DiffuseReflectionColour, thisAddOns, v.Database, v.DiffuseReflectionColour, itemAddOns)) return false;
    if (!ImportDeepComparison.DeepEquals(this.Database, this.TransmissionColour, thisAddOns, v.Database, v.TransmissionColour, itemAddOns)) return false;
    if (!ImportDeepComparison.DeepEquals(this.Database, this.ReflectanceColour, thisAddOns, v.Database, v.ReflectanceColour, itemAddOns)) return false;
    var thisMyAddOn = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisVal) ? thisVal : null;
    var itemMyAddOn = itemAddOns != null && itemAddOns.TryGetValue(v.IfcId, out var itemVal) ? itemVal : null;
    if (!SharedDeepComparison.DeepEqualsExpressSet(Database, thisMyAddOn, thisAddOns, v.Database, itemMyAddOn, itemAddOns, true)) return false;
    return true;
}
}
}
