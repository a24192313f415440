/*
 * Holds one IFCELLIPSE geometry record: a position reference and two semi-axis doubles, with no
 * guid or owner history. Spawn reuses content. It hashes position and both axes, asks the database
 * for objects with that hash, and returns the lowest-id match instead of creating a new one.
 * Parsing, STEP output, plain copy and deep copy follow the same flow as the other record classes.
 * Only the position is remapped or resolved, and the axes are copied or compared as values.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4 {
public sealed class IfcEllipse : IfcConic {

    /// <summary>
    /// Compared with exact entry equality in SameContent and DeepEquals, so 1.0 and 1.0000001 count
    /// as different.
    /// </summary>
    public readonly Entry<double> SemiAxis1;
    public readonly Entry<double> SemiAxis2;

    public override IfcClassId ClassId() {
        return IfcClassId.IfcEllipse;
    }

    public IfcEllipse(IfcDatabase database, IfcId id, Entry<IfcId> position_1, Entry<double> semiAxis1_2, Entry<double> semiAxis2_3) : this(database, id, position_1, semiAxis1_2, semiAxis2_3, ComputeContentHash(position_1 ,semiAxis1_2 ,semiAxis2_3)) {
        this.AddToDatabase();
    }

    private IfcEllipse(IfcDatabase database, IfcId id, Entry<IfcId> position_1, Entry<double> semiAxis1_2, Entry<double> semiAxis2_3, uint contentHash) : base(database, id, position_1, contentHash) {
        this.SemiAxis1 = semiAxis1_2;
        this.SemiAxis2 = semiAxis2_3;
    }

    public static IfcEllipse Spawn(IfcDatabase db, Entry<IfcId> position_1, Entry<double> semiAxis1_2, Entry<double> semiAxis2_3) { unchecked {
        uint specHash = ComputeContentHash(position_1 ,semiAxis1_2 ,semiAxis2_3);
        var existing = db.ExistingIfcId(new IfcEllipse(null, IfcId.Null, position_1 ,semiAxis1_2 ,semiAxis2_3, specHash));
        // When the hash lookup finds records, the one with the smallest id is returned: with
        // matches #12 and #7, #7 comes back.
        if (!(existing is null)) { return (IfcEllipse)db.GetObject(new IfcId(existing.Select(x=>x.Id).Min())); }
        // Uses the private constructor with the hash already computed, then adds the object
        // explicitly.
        IfcEllipse newObject = new IfcEllipse(db, new IfcId(db.MaxIfcId() + 1), position_1 ,semiAxis1_2 ,semiAxis2_3, specHash);
        newObject.AddToDatabase();
        return newObject;
    }}

    /// <summary>
    /// There is no guid, so the fields start at data[0]. A missing field is read as "$", and a
    /// failed field logs a warning and becomes a Null entry, with 0.0 as the fallback for an axis.
    /// </summary>
    public static (bool ok, IfcBase ret) TryEllipseFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data) {
        bool ok = true;
        string s_4 = data.Count > 0 ? data[0] : "$";
        // Position is parsed with the select parser, which takes the database as well as the
        // string.
        if (!ImportIO.TrySelectFromIfcString(s_4, database, out Entry<IfcId> e_4)) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, $"IfcEllipse {id.ToIfcString()} : Cannot parse Entry<SELECT (IfcId)> from {s_4}"); e_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
        string s_5 = data.Count > 1 ? data[1] : "$";
        if (!ImportIO.TryFromIfcString(s_5, out Entry<double> e_5)) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, $"IfcEllipse {id.ToIfcString()} : Cannot parse Entry<double> from {s_5}"); e_5 = new Entry<double>(DataEntry.Null, 0.0d); }
        string s_6 = data.Count > 2 ? data[2] : "$";
        if (!ImportIO.TryFromIfcString(s_6, out Entry<double> e_6)) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, $"IfcEllipse {id.ToIfcString()} : Cannot parse Entry<double> from {s_6}"); e_6 = new Entry<double>(DataEntry.Null, 0.0d); }
        return (ok, new IfcEllipse(database ,id ,e_4 ,e_5 ,e_6));
    }

    public override string ToString() {
        // Position is written through SelectToIfcString, and the axes are written directly.
        return this.IfcId.ToIfcString() + "= IFCELLIPSE(" + ImportIO.SelectToIfcString(Position, Database) + "," + SemiAxis1.ToIfcString() + "," + SemiAxis2.ToIfcString() + ");";
    }
    /// <summary>
    /// An ellipse adds no references of its own, so only the base references are reported.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds() {
        return base.ReferencedIfcIds();
    }

    /// <summary>
    /// Only the id and the position need remapping. The two axis entries are passed on unchanged.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
        IfcId id = IfcId.IfcIdCopy(map);
        Entry<IfcId> e_4 = Position.IfcIdCopy(map);
        new IfcEllipse(other ,id ,e_4 ,SemiAxis1 ,SemiAxis2);
    }

    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns) {
        // if already copied, no need to copy
        if (map.ContainsKey(IfcId)) { return; }
        // here copy all references
        Entry<IfcId> e_4 = Position.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        // Hashes the remapped position, so the hash matches hashes already held in the target.
        uint specHash = ComputeContentHash(e_4 ,SemiAxis1 ,SemiAxis2);
        // check if we've already got an identical version, in which case, just map to it
        var existing = target.ExistingIfcId(new IfcEllipse(null, IfcId.Null, e_4 ,SemiAxis1 ,SemiAxis2, specHash));
        // Reuses the first candidate, in ascending id order, that is deep-equal to this ellipse.
        if (!(existing is null)) { foreach (var v in existing.OrderBy(x => x.Id)) { var v2 = (IfcEllipse)target.GetObject(v); if (DeepEquals(thisAddOns, v2, targetAddOns, false)) {map.Add(IfcId, v); return; } } }
        // otherwise we copy this !
        IfcEllipse newObject = new IfcEllipse(target ,new IfcId(target.MaxIfcId()+1) ,e_4 ,SemiAxis1 ,SemiAxis2, specHash);
        newObject.AddToDatabase();
        // Recorded before the add-ons are spawned, so they can hook onto the new id.
        map.Add(IfcId, newObject.IfcId);
        // spawn addons
        if (thisAddOns.TryGetValue(IfcId, out var addTo)) { if (!(addTo is null)) { foreach (var add in addTo.Select(id => Database.GetObject(id)).Where(x => !(x is null))) { add.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, newObject.IfcId); } } }
    }

    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) {
        // nothing to do here, not an add on
    }

    /// <summary>
    /// With no guid or owner history, data equality is the same as content equality.
    /// </summary>
    public override bool SameData(IIfcBase item) { return SameContent(item); }

    public override bool SameContent(IIfcBase item) {
        // Position is compared by raw id here, whereas DeepEquals compares the referenced objects.
        if (!(item is null)) { if (item is IfcEllipse x) { if (Position == x.Position && SemiAxis1 == x.SemiAxis1 && SemiAxis2 == x.SemiAxis2) { return true; } } }
        return false;
    }

    static uint ComputeContentHash(Entry<IfcId> position_1, Entry<double> semiAxis1_2, Entry<double> semiAxis2_3) {
        Obtevia.Crc32 crc = new Obtevia.Crc32();
        crc.Add(position_1);
        crc.Add(semiAxis1_2);
        crc.Add(semiAxis2_3);
        return crc.Inverse;
    }

    public override IEnumerable<IfcId> AddOnTo() {
        return Enumerable.Empty<IfcId>();
    }

    /// <summary>
    /// The axes are hashed as values, while the position contributes the deep hash of the object it
    /// points to.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
        Obtevia.Crc32 crc = new Obtevia.Crc32();
        crc.AddDeepHash(Database, Position, addOns);
        crc.Add(SemiAxis1);
        crc.Add(SemiAxis2);
        List<IfcId>? children_e = (!(addOns is null) && addOns.TryGetValue(IfcId, out var children)) ? children : null;
        crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, children_e, addOns, true));
        return crc.Inverse;
    }

    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
        if (item is null) { return false; }
        if (!(item is IfcEllipse x)) { return false; }
        if (!ImportDeepComparison.DeepEquals(Database, Position, thisAddOns, x.Database, x.Position, itemAddOns)) { return false; }
        // The axes are compared exactly, with no tolerance.
        if (this.SemiAxis1 != x.SemiAxis1) { return false; }
        if (this.SemiAxis2 != x.SemiAxis2) { return false; }
        List<IfcId>? children_e = (!(thisAddOns is null) && thisAddOns.TryGetValue(IfcId, out var children)) ? children : null;
        List<IfcId>? children_x = (!(itemAddOns is null) && itemAddOns.TryGetValue(x.IfcId, out var children_1)) ? children_1 : null;
        return SharedDeepComparison.DeepEqualsExpressSet(Database, children_e, thisAddOns, x.Database, children_x, itemAddOns, true);
    }
}

}
