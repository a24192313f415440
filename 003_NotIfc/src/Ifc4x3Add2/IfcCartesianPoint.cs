/*
 * Represents a single point, given as a list of coordinate numbers, and keeps it registered in an
 * IfcDatabase. Points are created in three ways: Spawn reuses or creates a point by its content,
 * the parse function builds one from a textual attribute list, and AddCopyTo re-creates one in
 * another database. A CRC32 hash of the coordinates is computed before the base constructor runs.
 * Comparison and deep hashing use the coordinates plus any add-ons recorded under the point's id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Obtevia;

namespace NotIfc.Ifc4x3Add2 {
public sealed class IfcCartesianPoint : IfcPoint, IIfcTrimmingSelect {
public readonly Entry<ReadOnlyCollection<double>> Coordinates;


public override IfcClassId ClassId() { return IfcClassId.IfcCartesianPoint; }
/// <summary>
/// Only the public constructor registers the object. The private one leaves it unregistered, so
/// Spawn can build probe objects and register new points itself.
/// </summary>
public IfcCartesianPoint(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<double>> coordinates_1) : this(database, id, coordinates_1, ComputeContentHash(coordinates_1)) { AddToDatabase(); }
private IfcCartesianPoint(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<double>> coordinates_1, uint contentHash) : base(database, id, contentHash) {
    this.Coordinates = coordinates_1;
}
public static IfcCartesianPoint Spawn(IfcDatabase db, Entry<ReadOnlyCollection<double>> coordinates_1) {
    uint contentHash = ComputeContentHash(coordinates_1);
    // The probe has no database and a null id and only carries the content for lookup. When
    // several stored points match, the smallest id wins: matches 7 and 3 give object 3.
    var nids = db.ExistingIfcId(new IfcCartesianPoint(null, IfcId.Null, coordinates_1, contentHash));
    if(nids != null)
        return (IfcCartesianPoint)db.GetObject(new IfcId(nids.Select(x => x.Id).Min()));
    // With no match the new id is one past the current maximum, so a maximum of 41 gives 42.
    var x = new IfcCartesianPoint(db, new IfcId(db.MaxIfcId() + 1), coordinates_1, contentHash);
    x.AddToDatabase();
    return x;
}

public static (bool,IfcBase) TryCartesianPointFromIfcString(IfcDatabase database, IfcId id, QGuid gid, List<string> data) {
    string s;
    bool ok = true;
    // A missing attribute is read as "$". On a parse failure the error is reported and ok becomes
    // false, but the point is still built and registered with a null entry and an empty list.
    s = (0<data.Count)? data[0] : "$";
    if(!ImportIO.TryFromIfcString(s,out Entry<ReadOnlyCollection<double>> coordinates_1)) {
        ok = false;
        Messages.Handle(Messages.Type.Error, "IfcCartesianPoint " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<double>> from " + s);
        coordinates_1 = new Entry<ReadOnlyCollection<double>>(DataEntry.Null, ImportIO.EmptyDoubleCollection);
    }
    return (ok, new IfcCartesianPoint(database,id, coordinates_1));
}

// ====================================================================
// PUBLIC METHODS

public override string ToString() {
    return ImportIO.ToIfcString(IfcId) + "= IFCCARTESIANPOINT("+ImportIO.ToIfcString(this.Coordinates)+");";
}

public override IEnumerable<IfcId> ReferencedIfcIds() { return Enumerable.Empty<IfcId>(); }

public override void AddCopyTo(Dictionary<IfcId,IfcId> map, IfcDatabase other) {
    var id=SharedExtensions.IfcIdCopy(IfcId,map);
    new IfcCartesianPoint(other,id,Coordinates);
}

public override bool SameData(IIfcBase item) {
    return SameContent(item);
}

public override bool SameContent(IIfcBase item) {
    if(item==null) return false;
    if(item is not IfcCartesianPoint other) return false;
    return ImportExtensions.ContentEquals(Coordinates,other.Coordinates);
}

static uint ComputeContentHash(Entry<ReadOnlyCollection<double>> coordinates_1) {
    var crc=new Crc32();
    crc.Add(coordinates_1);
    return crc.Inverse;
}
public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
    Crc32 crc = new Crc32();
    crc.Add(Coordinates);
    // Add-ons are looked up by this point's id. An absent dictionary or key passes null to the set
    // hash.
    var addons = addOns==null || !addOns.TryGetValue(IfcId, out List<IfcId> temp_addons) ? null : temp_addons;
    crc.Add(SharedDeepComparison.DeepHashExpressSet(Database,addons,addOns,true));
    return crc.Inverse;
}

public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
    if(item == null) return false;
    if(item is not IfcCartesianPoint other) return false;
    if(!ImportExtensions.ContentEquals(Coordinates,other.Coordinates)) return false;
    var addons1 = thisAddOns==null || !thisAddOns.TryGetValue(IfcId, out List<IfcId> temp_addons1) ? null : temp_addons1;
    var addons2 = itemAddOns==null || !itemAddOns.TryGetValue(other.IfcId, out List<IfcId> temp_addons2) ? null : temp_addons2;
    return SharedDeepComparison.DeepEqualsExpressSet(Database,addons1,thisAddOns,other.Database,addons2,itemAddOns,true);
}

} // class

} // namespace
