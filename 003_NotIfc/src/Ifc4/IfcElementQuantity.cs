/*
 * Holds one IFCELEMENTQUANTITY record of an IfcDatabase: the quantity-set fields from the base
 * class, plus an optional method-of-measurement reference and a set of quantity ids. An object is
 * made in one of four ways: parsed from STEP field strings, spawned with a new guid, copied
 * id-for-id into another database, or deep-copied with reuse of identical target objects. Creating
 * it through the public constructor computes a content hash over name, description, method and
 * quantities and then calls AddToDatabase. Equality and hashing come in two levels: SameContent
 * and ComputeContentHash work on raw ids, while DeepEquals and DeepHash look through the
 * referenced objects and the add-on lists.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4 {
public sealed class IfcElementQuantity : IfcQuantitySet {
    /// <summary>
    /// Reference id of the method of measurement; ReferencedIfcIds reports it only when the entry
    /// holds a value that is not the null id.
    /// </summary>
    public readonly Entry<IfcId> MethodOfMeasurement;
    /// <summary>
    /// Quantity ids, hashed and compared as an EXPRESS set through the ExpressSet helpers rather
    /// than element by element.
    /// </summary>
    public readonly Entry<ReadOnlyCollection<IfcId>> Quantities;

    public override IfcClassId ClassId() {
        return IfcClassId.IfcElementQuantity;
    }

    /// <summary>
    /// Always calls AddToDatabase after the private constructor, so every object built this way
    /// joins the given database.
    /// </summary>
    public IfcElementQuantity(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> methodOfMeasurement_5, Entry<ReadOnlyCollection<IfcId>> quantities_6) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, methodOfMeasurement_5, quantities_6, ComputeContentHash(name_3, description_4, methodOfMeasurement_5, quantities_6)) {
        this.AddToDatabase();
    }

    /// <summary>
    /// Does not add itself to any database, which lets callers build probe objects with a null
    /// database for the lookups in SpawnDeepCopyTo.
    /// </summary>
    private IfcElementQuantity(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> methodOfMeasurement_5, Entry<ReadOnlyCollection<IfcId>> quantities_6, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash) {
        this.MethodOfMeasurement = methodOfMeasurement_5;
        this.Quantities = quantities_6;
    }

    /// <summary>
    /// Refuses a guid the database already knows by throwing. Otherwise the new id is one past the
    /// current maximum: with MaxIfcId 41 the record gets #42. Unlike IfcEllipse.Spawn, it does not
    /// look for an existing record with the same content.
    /// </summary>
    public static IfcElementQuantity Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> methodOfMeasurement_5, Entry<ReadOnlyCollection<IfcId>> quantities_6) {
        if (db.GetIfcIdForGuid(globalId_1).HasValue) { throw new System.Exception("IfcElementQuantity.Spawn : database already contains guid " + globalId_1.IfcGuid); }
        return new IfcElementQuantity(db, new IfcId(db.MaxIfcId() + 1), globalId_1 ,ownerHistory_2 ,name_3 ,description_4 ,methodOfMeasurement_5 ,quantities_6);
    }

    /// <summary>
    /// The guid arrives already parsed, so the remaining fields start at data[1]. A field missing
    /// from the list is read as "$". Each field that fails to parse sets ok to false, logs a
    /// warning and is replaced by a Null entry, and the object is still built and returned.
    /// </summary>
    public static (bool, IfcBase) TryElementQuantityFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data) {
        bool ok = true;
        // Example: with data.Count of 3, data[1] and data[2] are used and the three later fields
        // all fall back to "$".
        string s_3 = 1 < data.Count ? data[1] : "$";
        if (!ImportIO.TryFromIfcString(s_3, out Entry<IfcId> e_3)) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, $"IfcElementQuantity {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s_3}");  e_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
        string s_4 = 2 < data.Count ? data[2] : "$";
        if (!ImportIO.TryFromIfcString(s_4, out Entry<IfcId> e_4)) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, $"IfcElementQuantity {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s_4}");  e_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
        string s_5 = 3 < data.Count ? data[3] : "$";
        if (!ImportIO.TryFromIfcString(s_5, out Entry<IfcId> e_5)) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, $"IfcElementQuantity {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s_5}");  e_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
        string s_6 = 4 < data.Count ? data[4] : "$";
        if (!ImportIO.TryFromIfcString(s_6, out Entry<IfcId> e_6)) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, $"IfcElementQuantity {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s_6}");  e_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
        string s_7 = 5 < data.Count ? data[5] : "$";
        // A failed quantities field gets the shared empty collection rather than null, so later
        // set operations have a collection to read.
        if (!ImportIO.TryFromIfcString(s_7, out Entry<ReadOnlyCollection<IfcId>> e_7)) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, $"IfcElementQuantity {id.ToIfcString()} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {s_7}");  e_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
        // Goes through the public constructor, so even a partly failed parse is added to the
        // database under the given id.
        return (ok, new IfcElementQuantity(database ,id ,globalId_1 ,e_3 ,e_4 ,e_5 ,e_6 ,e_7));
    }

    public override string ToString() {
        // Writes the STEP line in attribute order. The three reference fields go through
        // SelectToIfcString with the database, while the guid, the owner history and the quantity
        // list write themselves.
        return this.IfcId.ToIfcString() + "= IFCELEMENTQUANTITY(" + GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(MethodOfMeasurement, Database) + "," + Quantities.ToIfcString() + ");";
    }

    /// <summary>
    /// Yields the base references first, then the method if it is set, then each quantity id that
    /// is not null. A Null or absent quantities entry yields nothing more.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds() {
        foreach (var id in base.ReferencedIfcIds()) { yield return id; }
        if (MethodOfMeasurement.Data == DataEntry.Value && !MethodOfMeasurement.Value.IsNull) { yield return MethodOfMeasurement.Value; }
        if (Quantities.Data == DataEntry.Value && !(Quantities.Value is null)) { foreach (var id in Quantities.Value.Where(id => !id.IsNull)) { yield return id; } }
    }

    /// <summary>
    /// Maps this id and every reference through map and keeps GlobalId as it is. The public
    /// constructor adds the copy to other, with no check for duplicates there.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
        IfcId id = IfcId.IfcIdCopy(map);
        Entry<IfcId> e_2 = OwnerHistory.IfcIdCopy(map);
        Entry<IfcId> e_3 = Name.IfcIdCopy(map);
        Entry<IfcId> e_4 = Description.IfcIdCopy(map);
        Entry<IfcId> e_5 = MethodOfMeasurement.IfcIdCopy(map);
        Entry<ReadOnlyCollection<IfcId>> e_6 = Quantities.IfcIdCopy(map);
        new IfcElementQuantity(other, id, GlobalId ,e_2 ,e_3 ,e_4 ,e_5 ,e_6);
    }

    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns) {
        // if already copied, no need to copy
        if (map.ContainsKey(IfcId)) {return; }
        // here copy all references
        Entry<IfcId> e_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        // The references are spawned into the target before this object is built, so e_2 to e_6
        // already hold target ids.
        Entry<IfcId> e_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        Entry<IfcId> e_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        Entry<IfcId> e_5 = MethodOfMeasurement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        Entry<ReadOnlyCollection<IfcId>> e_6 = Quantities.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        // Keeps the original guid unless the target already uses it, in which case the target
        // supplies a new one.
        QGuid globalId_1 = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
        // The hash is taken over the remapped references, so it can match hashes of objects
        // already stored in the target.
        uint contentHash = ComputeContentHash(e_3 ,e_4 ,e_5 ,e_6);
        // check if we've already got an identical version, in which case, just map to it
        var existing = target.ExistingIfcId(new IfcElementQuantity(null, IfcId.Null, globalId_1 ,e_2 ,e_3 ,e_4 ,e_5 ,e_6, contentHash));
        // Tries the hash matches in ascending id order and maps to the first one that is
        // deep-equal. A match on hash alone is not enough.
        if (!(existing is null)) { foreach (var v in existing.OrderBy(x => x.Id)) { var v2 = (IfcElementQuantity)target.GetObject(v); if (DeepEquals(thisAddOns, v2, targetAddOns, false)) {map.Add(IfcId, v); return; } } }
        // otherwise we copy this !
        IfcElementQuantity newObject = new IfcElementQuantity(target ,new IfcId(target.MaxIfcId()+1) ,globalId_1 ,e_2 ,e_3 ,e_4 ,e_5 ,e_6, contentHash);
        newObject.AddToDatabase();
        // The mapping is recorded after the object joins the target and before its add-ons are
        // spawned with the new id as their hook.
        map.Add(IfcId, newObject.IfcId);
        // spawn addons
        if (thisAddOns.TryGetValue(IfcId, out var addTo)) { if (!(addTo is null)) { foreach (var add in addTo.Select(id => Database.GetObject(id)).Where(x => !(x is null))) { add.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, newObject.IfcId); } } }
    }

    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) {
        // nothing to do here, not an add on
    }

    /// <summary>
    /// Requires the same guid and owner history on top of SameContent.
    /// </summary>
    public override bool SameData(IIfcBase item) {
        if (!(item is null)) { if (item is IfcElementQuantity x) { if (GlobalId == x.GlobalId && OwnerHistory == x.OwnerHistory) { return SameContent(x); } } }
        return false;
    }

    /// <summary>
    /// Ignores guid and owner history. The three references are compared by ==, and the quantities
    /// are compared as a set.
    /// </summary>
    public override bool SameContent(IIfcBase item) {
        if (!(item is null)) { if (item is IfcElementQuantity x) { if (Name == x.Name && Description == x.Description && MethodOfMeasurement == x.MethodOfMeasurement) { return Quantities.ContentEqualsExpressSet(x.Quantities); } } }
        return false;
    }

    /// <summary>
    /// Covers the same four fields as SameContent, so two records that differ only in guid or owner
    /// history get the same hash.
    /// </summary>
    static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> methodOfMeasurement_5, Entry<ReadOnlyCollection<IfcId>> quantities_6) {
        Obtevia.Crc32 crc = new Obtevia.Crc32();
        crc.Add(name_3);
        crc.Add(description_4);
        crc.Add(methodOfMeasurement_5);
        crc.AddExpressSet(quantities_6);
        return crc.Inverse;
    }

    /// <summary>
    /// An element quantity hooks onto nothing as an add-on.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo() {
        return Enumerable.Empty<IfcId>();
    }

    /// <summary>
    /// Folds in each reference's deep hash, then the deep hash of this object's own add-on list
    /// taken from addOns.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
        Obtevia.Crc32 crc = new Obtevia.Crc32();
        crc.AddDeepHash(Database, Name, addOns);
        crc.AddDeepHash(Database, Description, addOns);
        crc.AddDeepHash(Database, MethodOfMeasurement, addOns);
        crc.AddDeepHashExpressSet(Database, Quantities, addOns);
        // A null addOns map, or no entry for this id, passes null as the add-on list.
        List<IfcId>? children_e = (!(addOns is null) && addOns.TryGetValue(IfcId, out var children)) ? children : null;
        crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, children_e, addOns, true));
        return crc.Inverse;
    }

    /// <summary>
    /// Fails fast on the first field that differs. The two objects may live in different databases,
    /// so each side is resolved against its own database and add-on map.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
        if (item is null) { return false; }
        if (!(item is IfcElementQuantity x)) { return false; }
        if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, x.Database, x.Name, itemAddOns)) { return false; }
        if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, x.Database, x.Description, itemAddOns)) { return false; }
        if (!ImportDeepComparison.DeepEquals(Database, MethodOfMeasurement, thisAddOns, x.Database, x.MethodOfMeasurement, itemAddOns)) { return false; }
        if (!ImportDeepComparison.DeepEqualsExpressSet(Database, Quantities, thisAddOns, x.Database, x.Quantities, itemAddOns)) { return false; }
        List<IfcId>? children_e = (!(thisAddOns is null) && thisAddOns.TryGetValue(IfcId, out var children)) ? children : null;
        List<IfcId>? children_x = (!(itemAddOns is null) && itemAddOns.TryGetValue(x.IfcId, out var children_1)) ? children_1 : null;
        // After all fields match, the result depends only on whether the two add-on lists are
        // deep-equal.
        return SharedDeepComparison.DeepEqualsExpressSet(Database, children_e, thisAddOns, x.Database, children_x, itemAddOns, true);
    }
}
}
