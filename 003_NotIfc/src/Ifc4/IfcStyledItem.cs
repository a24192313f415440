/*
 * Represents one styled-item record made of an Item reference, a set of Styles and a Name, each
 * wrapped in an Entry that holds either a value or a null marker. Records come from parsing
 * attribute strings, from copying through an id map, or from Spawn, which reuses a record with
 * equal content before it allocates the next free id. A deep copy first spawns the referenced
 * records into the target. It then reuses a deep-equal record, or creates a new one and replays
 * this record's add-ons onto it. The record is itself an add-on to its Item, so add-on spawning,
 * DeepHash and DeepEquals treat Item specially.
 */
using Obtevia;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using NotIfc;
namespace NotIfc.Ifc4
{
    public sealed class IfcStyledItem : IfcRepresentationItem
    {
    /// <summary>
    /// Host reference: AddOnTo reports it, SpawnAddOnTo replaces it with the hook id, and add-on
    /// comparisons skip it.
    /// </summary>
    public readonly Entry<IfcId> Item;
    public readonly Entry<ReadOnlyCollection<IfcId>> Styles;
    public readonly Entry<IfcId> Name;
    public override IfcClassId ClassId() { return IfcClassId.IfcStyledItem; }
    /// <summary>
    /// Computes the hash from the attributes and registers the object in the database at once; the
    /// parser and AddCopyTo rely on this registration.
    /// </summary>
    public IfcStyledItem(IfcDatabase database, IfcId id, Entry<IfcId> item_1, Entry<ReadOnlyCollection<IfcId>> styles_2, Entry<IfcId> name_3) : this(database,id, item_1, styles_2, name_3, ComputeContentHash(item_1, styles_2, name_3)) { AddToDatabase(); }
    /// <summary>
    /// Does not register the object. This lets callers build unregistered probes with a null
    /// database and IfcId.Null for duplicate lookup, or objects they register explicitly later.
    /// </summary>
    private IfcStyledItem(IfcDatabase database, IfcId id, Entry<IfcId> item_1, Entry<ReadOnlyCollection<IfcId>> styles_2, Entry<IfcId> name_3, UInt32 contentHash) : base(database, id, contentHash) { this.Item = item_1; this.Styles = styles_2; this.Name = name_3;  }
    public static IfcStyledItem Spawn(IfcDatabase db, Entry<IfcId> item_1, Entry<ReadOnlyCollection<IfcId>> styles_2, Entry<IfcId> name_3)
    {
        uint hash = ComputeContentHash(item_1, styles_2, name_3);
        // A probe with the same content and hash asks the database for records that already hold
        // this content; a null result means there are none.
        var existing = db.ExistingIfcId(new IfcStyledItem(null, IfcId.Null, item_1, styles_2, name_3, hash));
        // When there are several matches the lowest id wins, e.g. matches #42 and #17 return #17.
        if (existing != null) return (IfcStyledItem)db.GetObject(new IfcId(existing.Select(x=>x.Id).Min()));
        else
        {
            // The new id is one past the current maximum, e.g. a maximum of 120 gives #121.
            // AddToDatabase is called explicitly because the private constructor does not
            // register.
            var theNew = new IfcStyledItem(db, new IfcId(db.MaxIfcId() + 1), item_1, styles_2, name_3, hash);
            theNew.AddToDatabase();
            return theNew;
        }
    }
    /// <summary>
    /// Parses the three positional attribute strings, and a position beyond the list is read as
    /// "$", e.g. with two strings Name is parsed from "$". Each attribute that fails to parse logs
    /// a warning, becomes a null entry and clears the success flag, but the object is still built
    /// and registered.
    /// </summary>
    public static (bool, IfcBase) TryStyledItemFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<String> data)
    {
        string auxStr;
        bool sucesso = true;
        auxStr = (0 < data.Count) ? data[0] : "$";
        Entry<IfcId> item_1;
        if (!ImportIO.TryFromIfcString(auxStr, out item_1))
        {
            sucesso = false;
            Messages.Handle(Messages.Type.Warning, "IfcStyledItem " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + auxStr);
            item_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        auxStr = (1 < data.Count) ? data[1] : "$";
        Entry<ReadOnlyCollection<IfcId>> styles_2;
        // Styles goes through the SELECT parser, which needs the database, unlike the two plain id
        // attributes.
        if (!ImportIO.TrySelectFromIfcString(auxStr, database, out styles_2))
        {
            sucesso = false;
            Messages.Handle(Messages.Type.Warning, "IfcStyledItem " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + auxStr);
            styles_2 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
        }
        auxStr = (2 < data.Count) ? data[2] : "$";
        Entry<IfcId> name_3;
        if (!ImportIO.TryFromIfcString(auxStr, out name_3))
        {
            sucesso = false;
            Messages.Handle(Messages.Type.Warning, "IfcStyledItem " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + auxStr);
            name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        return (sucesso, new IfcStyledItem(database, id, item_1, styles_2, name_3));
    }
    public override string ToString() { return $"{this.IfcId.ToIfcString()}= IFCSTYLEDITEM({this.Item.ToIfcString()},{this.Styles.SelectToIfcString(this.Database)},{this.Name.SelectToIfcString(this.Database)});"; }
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
        // Only entries that hold a value contribute, and null ids inside Styles are skipped, so
        // unset or null attributes yield nothing.
        if (this.Item.Data == DataEntry.Value && !this.Item.Value.IsNull) yield return this.Item.Value;
        if (this.Styles.Data == DataEntry.Value && this.Styles.Value != null) foreach (var x in this.Styles.Value.Where(id => !id.IsNull)) yield return x;
        if (this.Name.Data == DataEntry.Value && !this.Name.Value.IsNull) yield return this.Name.Value;
    }
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
        // Every id, this record's own included, is translated through map; the public constructor
        // then registers the copy in other.
        var new_ifcId = this.IfcId.IfcIdCopy(map);
        var new_item_1 = this.Item.IfcIdCopy(map);
        var new_styles_2 = this.Styles.IfcIdCopy(map);
        var new_name_3 = this.Name.IfcIdCopy(map);
        new IfcStyledItem(other, new_ifcId, new_item_1, new_styles_2, new_name_3);
    }
    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
    {
        // A source id already in map was handled earlier in this copy pass, so repeated visits do
        // nothing.
        if (!map.ContainsKey(this.IfcId))
        {
            // Referenced records are spawned first, so the hash and the probe below use
            // target-side ids.
            var new_item_1 = this.Item.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
            var new_styles_2 = this.Styles.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
            var new_name_3 = this.Name.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
            uint hash = ComputeContentHash(new_item_1, new_styles_2, new_name_3);
            var existing = target.ExistingIfcId(new IfcStyledItem(null, IfcId.Null, new_item_1, new_styles_2, new_name_3, hash));
            if (existing != null)
            {
                // Candidates that share the content hash are tried in ascending id order, and only
                // one that is also deep-equal, add-ons included, is reused. When a record is
                // reused, this record's add-ons are not replayed.
                foreach (var ifcId in existing.OrderBy(x => x.Id))
                {
                    var otherIfcItem = (IfcStyledItem)target.GetObject(ifcId);
                    if (this.DeepEquals(thisAddOns, otherIfcItem, targetAddOns, false))
                    {
                        map.Add(this.IfcId, ifcId);
                        return;
                    }
                }
            }
            var newIfcItem = new IfcStyledItem(target, new IfcId(target.MaxIfcId() + 1), new_item_1, new_styles_2, new_name_3, hash);
            newIfcItem.AddToDatabase();
            map.Add(this.IfcId, newIfcItem.IfcId);
            // Add-ons attached to this record in the source are spawned onto the new record, with
            // its id as the hook.
            if (thisAddOns.TryGetValue(this.IfcId, out List<IfcId> ifcIds) && ifcIds != null)
            {
                foreach (var addOn in ifcIds.Select(id => this.Database.GetObject(id)).Where(x => x != null)) addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, newIfcItem.IfcId);
            }
        }
    }
    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
    {
        if (!map.ContainsKey(this.IfcId))
        {
            // As an add-on, Item is not copied; it is pointed at the hook record in the target.
            var new_item_1 = new Entry<IfcId>(DataEntry.Value, hookId);
            var new_styles_2 = this.Styles.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
            var new_name_3 = this.Name.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
            // Uses Spawn, so reuse here depends only on content equality and not on deep
            // comparison.
            var newIfcItem = IfcStyledItem.Spawn(target, new_item_1, new_styles_2, new_name_3);
            map.Add(this.IfcId, newIfcItem.IfcId);
            // Records the resulting id under the hook and creates the hook's add-on list on first
            // use.
            if (targetAddOns.TryGetValue(hookId, out List<IfcId> ifcIds)) { ifcIds.Add(newIfcItem.IfcId); }
            else { targetAddOns.Add(hookId, new List<IfcId>() { newIfcItem.IfcId }); }
        }
    }
    public override bool SameData(IIfcBase item) { return SameContent(item); }
    public override bool SameContent(IIfcBase item)
    {
        // Item and Name are compared with ==, and Styles through the set comparison. These are the
        // same three attributes that feed ComputeContentHash.
        if (item is IfcStyledItem new_item0 && this.Item == new_item0.Item && this.Styles.ContentEqualsExpressSet( new_item0.Styles) && this.Name == new_item0.Name) return true;
        else return false;
    }
    private static uint ComputeContentHash(Entry<IfcId> item_1, Entry<ReadOnlyCollection<IfcId>> styles_2, Entry<IfcId> name_3)
    {
        // Folds the attributes into a CRC-32 in attribute order, adds Styles through the set
        // helper, and returns Inverse.
        var crc32 = new Crc32();
        ImportIO.Add(crc32, item_1);
        ImportExtensions.AddExpressSet(crc32, styles_2);
        ImportIO.Add(crc32, name_3);
        return crc32.Inverse;
    }
    public override IEnumerable<IfcId> AddOnTo()
    {
        // Reports Item as the host only when it holds a non-null id; otherwise the record attaches
        // to nothing.
        if (this.Item.Data == DataEntry.Value) { var id = this.Item.Value; if (!id.IsNull) return new[] { this.Item.Value }; }
        return Enumerable.Empty<IfcId>();
    }
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
        var crc32 = new Crc32();
        // When this record is hashed as an add-on of its host, Item points back at that host, so
        // Item is left out to avoid hashing the host again.
        if (!callAsAddOn) ImportDeepComparison.AddDeepHash(crc32, this.Database, this.Item, addOns);
        ImportDeepComparison.AddDeepHashExpressSet(crc32, this.Database, this.Styles, addOns);
        ImportDeepComparison.AddDeepHash(crc32, this.Database, this.Name, addOns);
        List<IfcId> xList;
        // The add-ons attached to this record are folded in as a set, and null is passed when the
        // record has no entry.
        xList = (addOns != null && addOns.TryGetValue(this.IfcId, out var yList)) ? (yList) : (null);
        crc32.Add(SharedDeepComparison.DeepHashExpressSet(this.Database, xList, addOns, true));
        return crc32.Inverse;
    }
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
        if (item == null) return false;
        if (!(item is IfcStyledItem item0)) return false;
        // Skipping Item for add-on calls mirrors DeepHash, so add-ons that hang off different
        // hosts can still compare equal.
        if (!callAsAddOn)
        {
            if (!ImportDeepComparison.DeepEquals(this.Database, this.Item, thisAddOns, item0.Database, item0.Item, itemAddOns)) return false;
        }
        if (!ImportDeepComparison.DeepEqualsExpressSet(this.Database, this.Styles, thisAddOns, item0.Database, item0.Styles, itemAddOns)) return false;
        if (!ImportDeepComparison.DeepEquals(this.Database, this.Name, thisAddOns, item0.Database, item0.Name, itemAddOns)) return false;
        List<IfcId> xList;
        xList = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var yList)) ? (yList) : (null);
        List<IfcId> zList;
        zList = (itemAddOns != null && itemAddOns.TryGetValue(item0.IfcId, out var wList)) ? (wList) : (null);
        // Each side's own add-on list is compared as a set with callAsAddOn true; a record that is
        // absent from its dictionary compares as null.
        return SharedDeepComparison.DeepEqualsExpressSet(this.Database, xList, thisAddOns, item0.Database, zList, itemAddOns, true);
    }
    }
}
