/*
 * Holds point lists made of nested coordinate lists plus an optional list of tag ids, in a 2D and
 * a 3D form. Both forms follow identical code paths apart from their class id and output keyword.
 * Each computes a content hash of CoordList and TagList before calling the base constructor,
 * deduplicates in Spawn, reads two positional attributes when parsing, and remaps ids in
 * AddCopyTo. TagList is the only attribute that references other entities. Id enumeration, copying
 * and deep comparison therefore follow the tag ids, while coordinates are compared only by value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using Obtevia;

namespace NotIfc.Ifc4x3Add2 {
/// <summary>
/// The base class adds only a ReferencedIfcIds that returns nothing; both subclasses override it to
/// report their tag ids.
/// </summary>
public abstract class IfcCartesianPointList : IfcGeometricRepresentationItem {
protected IfcCartesianPointList(IfcDatabase database, IfcId id, uint contentHash) : base(database,id,contentHash) {}
public override IEnumerable<IfcId> ReferencedIfcIds() { return Enumerable.Empty<IfcId>(); }
}

public sealed class IfcCartesianPointList2D : IfcCartesianPointList {
public readonly Entry<ReadOnlyCollection<ReadOnlyCollection<double>>> CoordList;
public readonly Entry<ReadOnlyCollection<IfcId>> TagList;


public override IfcClassId ClassId() { return IfcClassId.IfcCartesianPointList2D; }
/// <summary>
/// As elsewhere, only this public constructor adds the object to its database, after both fields
/// are set.
/// </summary>
public IfcCartesianPointList2D(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<ReadOnlyCollection<double>>> coordList_1, Entry<ReadOnlyCollection<IfcId>> tagList_2) : this(database, id, coordList_1, tagList_2, ComputeContentHash(coordList_1, tagList_2)) { AddToDatabase(); }
private IfcCartesianPointList2D(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<ReadOnlyCollection<double>>> coordList_1, Entry<ReadOnlyCollection<IfcId>> tagList_2, uint contentHash) : base(database, id, contentHash) {
    this.CoordList = coordList_1;
    this.TagList = tagList_2;
}
public static IfcCartesianPointList2D Spawn(IfcDatabase db, Entry<ReadOnlyCollection<ReadOnlyCollection<double>>> coordList_1, Entry<ReadOnlyCollection<IfcId>> tagList_2) {
    uint contentHash = ComputeContentHash(coordList_1,tagList_2);
    // The unregistered probe carries the precomputed hash for the content lookup. A match returns
    // the stored list with the smallest matching id. Otherwise a new list gets an id one past the
    // current maximum and is registered explicitly.
    var nids = db.ExistingIfcId(new IfcCartesianPointList2D(null, IfcId.Null, coordList_1, tagList_2, contentHash));
    if(nids != null)
        return (IfcCartesianPointList2D)db.GetObject(new IfcId(nids.Select(x => x.Id).Min()));
    var x = new IfcCartesianPointList2D(db, new IfcId(db.MaxIfcId() + 1), coordList_1, tagList_2, contentHash);
    x.AddToDatabase();
    return x;
}

public static (bool,IfcBase) TryCartesianPointList2DFromIfcString(IfcDatabase database, IfcId id, QGuid gid, List<string> data) {
    string s;
    bool ok = true;
    // Attributes are positional: index 0 holds the coordinates and index 1 the tags. An absent
    // index is parsed as "$", so data with one element still yields a tag entry. Each failed parse
    // logs an error, clears ok and substitutes a null entry with an empty collection, so the
    // object is built and registered either way.
    s = (0<data.Count)? data[0] : "$";
    if(!ImportIO.TryFromIfcString(s,out Entry<ReadOnlyCollection<ReadOnlyCollection<double>>> coordList_1)) {
        ok = false;
        Messages.Handle(Messages.Type.Error, "IfcCartesianPointList2D " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<ReadOnlyCollection<double>>> from " + s);
        coordList_1 = new Entry<ReadOnlyCollection<ReadOnlyCollection<double>>>(DataEntry.Null, ImportIO.EmptyDoubleCollectionCollection);
    }
    s = (1<data.Count)? data[1] : "$";
    if(!ImportIO.TryFromIfcString(s,out Entry<ReadOnlyCollection<IfcId>> tagList_2)) {
        ok = false;
        Messages.Handle(Messages.Type.Error, "IfcCartesianPointList2D " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
        tagList_2 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
    }
    return (ok, new IfcCartesianPointList2D(database,id, coordList_1, tagList_2));
}

// ====================================================================
// PUBLIC METHODS

public override string ToString() {
    return ImportIO.ToIfcString(IfcId) + "= IFCCARTESIANPOINTLIST2D("+ImportIO.ToIfcString(this.CoordList)+","+ImportIO.SelectToIfcString(this.TagList,Database)+");";
}

/// <summary>
/// Yields ids only when the entry holds a value and a non-null list. Null ids inside the list are
/// skipped, so a list of ids 5, null and 9 yields 5 and 9.
/// </summary>
public override IEnumerable<IfcId> ReferencedIfcIds() {
    if(TagList.Data == DataEntry.Value  &&  TagList.Value!=null)
        foreach(var id in TagList.Value.Where(id => !id.IsNull))
            yield return id;
}

public override void AddCopyTo(Dictionary<IfcId,IfcId> map, IfcDatabase other) {
    var id=SharedExtensions.IfcIdCopy(IfcId,map);
    // Tag ids go through the same map as the object's own id, so the copy refers to the copied
    // targets in the other database. The coordinate entry is passed unchanged.
    var arg_2=ImportExtensions.IfcIdCopy(this.TagList,map);
    new IfcCartesianPointList2D(other,id,CoordList,arg_2);
}

public override bool SameData(IIfcBase item) {
    return SameContent(item);
}

/// <summary>
/// Compares stored values only, with tags compared as ids and not resolved to their targets.
/// SameData gives the same answer.
/// </summary>
public override bool SameContent(IIfcBase item) {
    if(item==null) return false;
    if(item is not IfcCartesianPointList2D other) return false;
    if(!ImportExtensions.ContentEquals(CoordList,other.CoordList)) return false;
    return ImportExtensions.ContentEquals(TagList,other.TagList);
}

/// <summary>
/// The coordinate list is added before the tag list, and the CRC result depends on that order.
/// Spawn, the parser route and the constructors all use this single function, so probes and stored
/// lists hash alike.
/// </summary>
static uint ComputeContentHash(Entry<ReadOnlyCollection<ReadOnlyCollection<double>>> coordList_1, Entry<ReadOnlyCollection<IfcId>> tagList_2) {
    var crc=new Crc32();
    crc.Add(coordList_1);
    crc.Add(tagList_2);
    return crc.Inverse;
}
public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
    Crc32 crc = new Crc32();
    crc.Add(CoordList);
    // Tags are hashed through AddDeepHash with the database and the add-on map, unlike the
    // coordinates, which are hashed by value.
    crc.AddDeepHash(Database,TagList, addOns);
    var addons = addOns==null || !addOns.TryGetValue(IfcId, out List<IfcId> temp_addons) ? null : temp_addons;
    crc.Add(SharedDeepComparison.DeepHashExpressSet(Database,addons,addOns,true));
    return crc.Inverse;
}

public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
    if(item == null) return false;
    if(item is not IfcCartesianPointList2D other) return false;
    if(!ImportExtensions.ContentEquals(CoordList,other.CoordList)) return false;
    // Checks run cheapest first: coordinate values, then tags compared across the two databases,
    // then the add-on sets. Any mismatch returns false at once.
    if(!ImportDeepComparison.DeepEquals(Database,TagList, thisAddOns, other.Database,other.TagList, itemAddOns)) return false;
    var addons1 = thisAddOns==null || !thisAddOns.TryGetValue(IfcId, out List<IfcId> temp_addons1) ? null : temp_addons1;
    var addons2 = itemAddOns==null || !itemAddOns.TryGetValue(other.IfcId, out List<IfcId> temp_addons2) ? null : temp_addons2;
    return SharedDeepComparison.DeepEqualsExpressSet(Database,addons1,thisAddOns,other.Database,addons2,itemAddOns,true);
}

} // class

/// <summary>
/// The 3D variant repeats the 2D class line for line except for its class id and output keyword. A
/// change to one usually needs the same change in the other.
/// </summary>
public sealed class IfcCartesianPointList3D : IfcCartesianPointList {
public readonly Entry<ReadOnlyCollection<ReadOnlyCollection<double>>> CoordList;
public readonly Entry<ReadOnlyCollection<IfcId>> TagList;


public override IfcClassId ClassId() { return IfcClassId.IfcCartesianPointList3D; }
public IfcCartesianPointList3D(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<ReadOnlyCollection<double>>> coordList_1, Entry<ReadOnlyCollection<IfcId>> tagList_2) : this(database, id, coordList_1, tagList_2, ComputeContentHash(coordList_1, tagList_2)) { AddToDatabase(); }
private IfcCartesianPointList3D(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<ReadOnlyCollection<double>>> coordList_1, Entry<ReadOnlyCollection<IfcId>> tagList_2, uint contentHash) : base(database, id, contentHash) {
    this.CoordList = coordList_1;
    this.TagList = tagList_2;
}
public static IfcCartesianPointList3D Spawn(IfcDatabase db, Entry<ReadOnlyCollection<ReadOnlyCollection<double>>> coordList_1, Entry<ReadOnlyCollection<IfcId>> tagList_2) {
    uint contentHash = ComputeContentHash(coordList_1,tagList_2);
    // Uses the same deduplication: the smallest matching id is reused, otherwise the list gets an
    // id one past the maximum.
    var nids = db.ExistingIfcId(new IfcCartesianPointList3D(null, IfcId.Null, coordList_1, tagList_2, contentHash));
    if(nids != null)
        return (IfcCartesianPointList3D)db.GetObject(new IfcId(nids.Select(x => x.Id).Min()));
    var x = new IfcCartesianPointList3D(db, new IfcId(db.MaxIfcId() + 1), coordList_1, tagList_2, contentHash);
    x.AddToDatabase();
    return x;
}

public static (bool,IfcBase) TryCartesianPointList3DFromIfcString(IfcDatabase database, IfcId id, QGuid gid, List<string> data) {
    string s;
    bool ok = true;
    s = (0<data.Count)? data[0] : "$";
    if(!ImportIO.TryFromIfcString(s,out Entry<ReadOnlyCollection<ReadOnlyCollection<double>>> coordList_1)) {
        ok = false;
        Messages.Handle(Messages.Type.Error, "IfcCartesianPointList3D " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<ReadOnlyCollection<double>>> from " + s);
        coordList_1 = new Entry<ReadOnlyCollection<ReadOnlyCollection<double>>>(DataEntry.Null, ImportIO.EmptyDoubleCollectionCollection);
    }
    // The tag list is the second attribute. If it is missing or unparsable, it becomes a null
    // entry with an empty id list.
    s = (1<data.Count)? data[1] : "$";
    if(!ImportIO.TryFromIfcString(s,out Entry<ReadOnlyCollection<IfcId>> tagList_2)) {
        ok = false;
        Messages.Handle(Messages.Type.Error, "IfcCartesianPointList3D " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
        tagList_2 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
    }
    return (ok, new IfcCartesianPointList3D(database,id, coordList_1, tagList_2));
}

// ====================================================================
// PUBLIC METHODS

public override string ToString() {
    return ImportIO.ToIfcString(IfcId) + "= IFCCARTESIANPOINTLIST3D("+ImportIO.ToIfcString(this.CoordList)+","+ImportIO.SelectToIfcString(this.TagList,Database)+");";
}

/// <summary>
/// Reports non-null tag ids only when the entry holds a non-null list.
/// </summary>
public override IEnumerable<IfcId> ReferencedIfcIds() {
    if(TagList.Data == DataEntry.Value  &&  TagList.Value!=null)
        foreach(var id in TagList.Value.Where(id => !id.IsNull))
            yield return id;
}

public override void AddCopyTo(Dictionary<IfcId,IfcId> map, IfcDatabase other) {
    var id=SharedExtensions.IfcIdCopy(IfcId,map);
    // Tags are remapped so the copy refers to objects in the target database.
    var arg_2=ImportExtensions.IfcIdCopy(this.TagList,map);
    new IfcCartesianPointList3D(other,id,CoordList,arg_2);
}

public override bool SameData(IIfcBase item) {
    return SameContent(item);
}

public override bool SameContent(IIfcBase item) {
    if(item==null) return false;
    if(item is not IfcCartesianPointList3D other) return false;
    if(!ImportExtensions.ContentEquals(CoordList,other.CoordList)) return false;
    return ImportExtensions.ContentEquals(TagList,other.TagList);
}

static uint ComputeContentHash(Entry<ReadOnlyCollection<ReadOnlyCollection<double>>> coordList_1, Entry<ReadOnlyCollection<IfcId>> tagList_2) {
    var crc=new Crc32();
    crc.Add(coordList_1);
    crc.Add(tagList_2);
    return crc.Inverse;
}
public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
    Crc32 crc = new Crc32();
    crc.Add(CoordList);
    // Tags are deep-hashed against the database and add-on map, while the coordinates are hashed
    // by value.
    crc.AddDeepHash(Database,TagList, addOns);
    var addons = addOns==null || !addOns.TryGetValue(IfcId, out List<IfcId> temp_addons) ? null : temp_addons;
    crc.Add(SharedDeepComparison.DeepHashExpressSet(Database,addons,addOns,true));
    return crc.Inverse;
}

public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
    if(item == null) return false;
    if(item is not IfcCartesianPointList3D other) return false;
    if(!ImportExtensions.ContentEquals(CoordList,other.CoordList)) return false;
    // Tag lists are compared through both databases before the add-on sets are checked.
    if(!ImportDeepComparison.DeepEquals(Database,TagList, thisAddOns, other.Database,other.TagList, itemAddOns)) return false;
    var addons1 = thisAddOns==null || !thisAddOns.TryGetValue(IfcId, out List<IfcId> temp_addons1) ? null : temp_addons1;
    var addons2 = itemAddOns==null || !itemAddOns.TryGetValue(other.IfcId, out List<IfcId> temp_addons2) ? null : temp_addons2;
    return SharedDeepComparison.DeepEqualsExpressSet(Database,addons1,thisAddOns,other.Database,addons2,itemAddOns,true);
}

} // class

} // namespace
