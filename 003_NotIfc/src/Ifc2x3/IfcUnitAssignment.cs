/*
 * Holds a list of unit ids, resolves them to unit objects on demand, and builds, parses, prints,
 * copies, compares and hashes that record inside an IfcDatabase. Both creation paths compute a CRC
 * content hash from the unit list and pass it to the base. Spawn first asks the database for a
 * record with equal content and reuses it, while the public constructor registers a new one. The
 * deep hash and deep comparison also take in the add-on ids recorded for this record's id.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3 {
public sealed class IfcUnitAssignment : IfcBase, IUnitAssignment {
public readonly Entry<ReadOnlyCollection<IfcId>> Units;
public IEnumerable<IUnit> AssignedUnits { get {
		// When Units holds no value an empty list is returned. Otherwise each id is looked up
		// lazily during enumeration, and OfType drops null results and any object that is not an
		// IUnit.
		if(Units.Data != DataEntry.Value)
			return new List<IUnit>();
		return Units.Value.Select(Database.GetObject).OfType<IUnit>();
	} }

public override IfcClassId ClassId() { return IfcClassId.IfcUnitAssignment; }

/// <summary>
/// Public construction calls AddToDatabase after the private constructor runs, so objects built
/// this way join their database, including parsed and copied ones.
/// </summary>
public IfcUnitAssignment(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> units_1) : this(database, id, units_1, ComputeContentHash(units_1)) { AddToDatabase(); }
private IfcUnitAssignment(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> units_1, uint contentHash) : base(database, id, contentHash)
{
    Units = units_1;
}

public static IfcUnitAssignment Spawn(IfcDatabase db, Entry<ReadOnlyCollection<IfcId>> units_1) {
    var contentHash = ComputeContentHash(units_1);
    // The probe is built with the private constructor, which skips AddToDatabase, so it serves
    // only as a search key. When matches exist, the one with the smallest numeric id is returned
    // instead of a duplicate being created.
    var existingIds = db.ExistingIfcId(new IfcUnitAssignment(null, IfcId.Null, units_1, contentHash));
    if(existingIds != null)
        return (IfcUnitAssignment)db.GetObject(new IfcId(existingIds.Min(x => x.Id)));

    // New ids are one past the database's current maximum.
    var newModel = new IfcUnitAssignment(db, new IfcId(db.MaxIfcId() + 1), units_1, contentHash);
    newModel.AddToDatabase();
    return newModel;
}
public static (bool, IfcBase) TryUnitAssignmentFromIfcString(IfcDatabase database, IfcId id, QGuid _, List<string> data) {
    String p;
    Boolean ok = true;
                     // A missing field is read as "$". The QGuid argument is ignored because this
                     // record has no global id.
                     p = 0<data.Count ? data[0] : "$";
    // On parse failure a warning is logged and ok turns false. A Null entry with the empty
    // collection is then used, so the object is still created and registered.
    Entry<ReadOnlyCollection<IfcId>> units_1; if(!ImportIO.TrySelectFromIfcString(p, database, out units_1)) { ok = false; Messages.Handle(Messages.Type.Warning, "IfcUnitAssignment " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + p); units_1 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
    return (ok, new IfcUnitAssignment(database, id, units_1));
}

public override String ToString() {
    return IfcId.ToIfcString() + "= IFCUNITASSIGNMENT(" + Units.SelectToIfcString(Database) + ");";
}

public override IEnumerable<IfcId> ReferencedIfcIds() {
    if(Units.Data == DataEntry.Value && Units.Value != null)
        foreach(var id in Units.Value.Where(id => !id.IsNull))
            yield return id;
}
/// <summary>
/// The record's id and each unit id are remapped through map. Constructing the result registers it
/// in other.
/// </summary>
public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
    var idCopy = IfcId.IfcIdCopy(map);
    var unitsCopy = Units.IfcIdCopy(map);
    var copy = new IfcUnitAssignment(other, idCopy, unitsCopy);
}

/// <summary>
/// This record has no global id or owner history, so data equality is the same as content equality.
/// </summary>
public override Boolean SameData(IIfcBase item) {
    return SameContent(item);
}
public override Boolean SameContent(IIfcBase item) {
    if(item == null)
        return false;
    var other = item as IfcUnitAssignment;
    if(other == null)
        return false;
    if(!Units.ContentEqualsExpressSet(other.Units))
        return false;
    return true;
}

/// <summary>
/// This must stay in step with SameContent: both handle the unit list through their ExpressSet
/// variants.
/// </summary>
private static uint ComputeContentHash(Entry<ReadOnlyCollection<IfcId>> units_1) {
    var crc = new Crc32();
    crc.AddExpressSet(units_1);
    return crc.Inverse;
}

public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, Boolean callAsAddOn) {
    var crc = new Crc32();
    crc.AddDeepHashExpressSet(Database, Units, addOns);
    // Add-ons listed under this id in addOns are hashed after the units. A null map or a missing
    // key leaves parentAddOns null.
    List<IfcId> parentAddOns = null; addOns?.TryGetValue(IfcId, out parentAddOns);
    crc.Add(Database.DeepHashExpressSet(parentAddOns, addOns, true));
    return crc.Inverse;
}
public override Boolean DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, Boolean callAsAddOn) {
    if(item == null)
        return false;
    var other = item as IfcUnitAssignment;
    if(other == null)
        return false;
    if(!Database.DeepEqualsExpressSet(Units, thisAddOns, other.Database, other.Units, itemAddOns))
        return false;
    List<IfcId> thisParentAddOns = null; thisAddOns?.TryGetValue(IfcId, out thisParentAddOns);
    List<IfcId> itemParentAddOns = null; itemAddOns?.TryGetValue(other.IfcId, out itemParentAddOns);
    if(!Database.DeepEqualsExpressSet(thisParentAddOns, thisAddOns, other.Database, itemParentAddOns, itemAddOns, true))
        return false;

    return true;
}
}
}
