/*
 * Represents a styled-representation record whose four attributes (context, identifier, type and
 * item set) are stored in the base class; this class supplies parsing, serialising, hashing,
 * comparison and copying for them. Spawn and the deep copy reuse a record with matching content
 * before they allocate the next free id. The deep copy also requires deep equality and, when it
 * creates a new record, replays this record's add-ons onto it. The record never attaches to a
 * host: AddOnTo is empty and SpawnAddOnTo does nothing, so every comparison includes all four
 * attributes.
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
    public sealed class IfcStyledRepresentation : IfcStyleModel
    {
    public override IfcClassId ClassId() { return IfcClassId.IfcStyledRepresentation; }
    /// <summary>
    /// Computes the hash from the four attributes and registers the object immediately, which the
    /// parser and AddCopyTo depend on.
    /// </summary>
    public IfcStyledRepresentation(IfcDatabase database, IfcId id, Entry<IfcId> contextOfItems_1, Entry<IfcId> representationIdentifier_2, Entry<IfcId> representationType_3, Entry<ReadOnlyCollection<IfcId>> items_4) : this(database,id, contextOfItems_1, representationIdentifier_2, representationType_3, items_4, ComputeContentHash(contextOfItems_1, representationIdentifier_2, representationType_3, items_4)) { AddToDatabase(); }
    /// <summary>
    /// Does not register the object, so it can serve as a probe with a null database and
    /// IfcId.Null, or as an object that the caller registers explicitly.
    /// </summary>
    private IfcStyledRepresentation(IfcDatabase database, IfcId id, Entry<IfcId> contextOfItems_1, Entry<IfcId> representationIdentifier_2, Entry<IfcId> representationType_3, Entry<ReadOnlyCollection<IfcId>> items_4, UInt32 contentHash) : base(database, id, contextOfItems_1, representationIdentifier_2, representationType_3, items_4, contentHash) { }
    public static IfcStyledRepresentation Spawn(IfcDatabase db, Entry<IfcId> contextOfItems_1, Entry<IfcId> representationIdentifier_2, Entry<IfcId> representationType_3, Entry<ReadOnlyCollection<IfcId>> items_4)
    {
        uint hash = ComputeContentHash(contextOfItems_1, representationIdentifier_2, representationType_3, items_4);
        // The probe carries the same content and hash so the database can report records that
        // already hold this content; a null result means there are none.
        var existing = db.ExistingIfcId(new IfcStyledRepresentation(null, IfcId.Null, contextOfItems_1, representationIdentifier_2, representationType_3, items_4, hash));
        // Among several matches the smallest id is returned, e.g. #9 and #31 give #9.
        if (existing != null) return (IfcStyledRepresentation)db.GetObject(new IfcId(existing.Select(x=>x.Id).Min()));
        else
        {
            // The next free id is the maximum plus one, e.g. 300 gives #301, and registration is
            // done here because the private constructor skips it.
            var theNew = new IfcStyledRepresentation(db, new IfcId(db.MaxIfcId() + 1), contextOfItems_1, representationIdentifier_2, representationType_3, items_4, hash);
            theNew.AddToDatabase();
            return theNew;
        }
    }
    /// <summary>
    /// Parses the four positional attribute strings in order, reading "$" for any position past the
    /// end of the list. Each failure logs a warning, puts in a null entry and clears the success
    /// flag, and the object is still created and registered.
    /// </summary>
    public static (bool, IfcBase) TryStyledRepresentationFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<String> data)
    {
        string auxStr;
        bool sucesso = true;
        auxStr = (0 < data.Count) ? data[0] : "$";
        Entry<IfcId> contextOfItems_1;
        if (!ImportIO.TryFromIfcString(auxStr, out contextOfItems_1))
        {
            sucesso = false;
            Messages.Handle(Messages.Type.Warning, "IfcStyledRepresentation " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + auxStr);
            contextOfItems_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        auxStr = (1 < data.Count) ? data[1] : "$";
        Entry<IfcId> representationIdentifier_2;
        if (!ImportIO.TryFromIfcString(auxStr, out representationIdentifier_2))
        {
            sucesso = false;
            Messages.Handle(Messages.Type.Warning, "IfcStyledRepresentation " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + auxStr);
            representationIdentifier_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        auxStr = (2 < data.Count) ? data[2] : "$";
        Entry<IfcId> representationType_3;
        if (!ImportIO.TryFromIfcString(auxStr, out representationType_3))
        {
            sucesso = false;
            Messages.Handle(Messages.Type.Warning, "IfcStyledRepresentation " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + auxStr);
            representationType_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        auxStr = (3 < data.Count) ? data[3] : "$";
        Entry<ReadOnlyCollection<IfcId>> items_4;
        // Items uses the plain collection parser, unlike Styles in IfcStyledItem, which goes
        // through the SELECT parser.
        if (!ImportIO.TryFromIfcString(auxStr, out items_4))
        {
            sucesso = false;
            Messages.Handle(Messages.Type.Warning, "IfcStyledRepresentation " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + auxStr);
            items_4 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
        }
        return (sucesso, new IfcStyledRepresentation(database, id, contextOfItems_1, representationIdentifier_2, representationType_3, items_4));
    }
    /// <summary>
    /// ContextOfItems and Items are written directly, while identifier and type use the SELECT
    /// writer, which needs the database; the attribute order matches the parse order.
    /// </summary>
    public override string ToString() { return $"{this.IfcId.ToIfcString()}= IFCSTYLEDREPRESENTATION({this.ContextOfItems.ToIfcString()},{this.RepresentationIdentifier.SelectToIfcString(this.Database)},{this.RepresentationType.SelectToIfcString(this.Database)},{this.Items.ToIfcString()});"; }
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
        // All references come from the inherited attributes.
        return base.ReferencedIfcIds();
    }
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
        // Each id, including this record's own, is mapped, and the public constructor registers
        // the copy in other.
        var new_ifcId = this.IfcId.IfcIdCopy(map);
        var new_contextOfItems_1 = this.ContextOfItems.IfcIdCopy(map);
        var new_representationIdentifier_2 = this.RepresentationIdentifier.IfcIdCopy(map);
        var new_representationType_3 = this.RepresentationType.IfcIdCopy(map);
        var new_items_4 = this.Items.IfcIdCopy(map);
        new IfcStyledRepresentation(other, new_ifcId, new_contextOfItems_1, new_representationIdentifier_2, new_representationType_3, new_items_4);
    }
    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
    {
        // Ids that are already mapped were handled earlier in this pass, which stops repeated
        // work.
        if (!map.ContainsKey(this.IfcId))
        {
            // All four referenced attributes are spawned into the target before hashing, so the
            // duplicate probe sees target-side ids.
            var new_contextOfItems_1 = this.ContextOfItems.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
            var new_representationIdentifier_2 = this.RepresentationIdentifier.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
            var new_representationType_3 = this.RepresentationType.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
            var new_items_4 = this.Items.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
            uint hash = ComputeContentHash(new_contextOfItems_1, new_representationIdentifier_2, new_representationType_3, new_items_4);
            var existing = target.ExistingIfcId(new IfcStyledRepresentation(null, IfcId.Null, new_contextOfItems_1, new_representationIdentifier_2, new_representationType_3, new_items_4, hash));
            if (existing != null)
            {
                // Hash matches are checked in ascending id order, and the first that is deep-equal
                // is mapped and reused without replaying add-ons.
                foreach (var ifcId in existing.OrderBy(x => x.Id))
                {
                    var otherIfcItem = (IfcStyledRepresentation)target.GetObject(ifcId);
                    if (this.DeepEquals(thisAddOns, otherIfcItem, targetAddOns, false))
                    {
                        map.Add(this.IfcId, ifcId);
                        return;
                    }
                }
            }
            // Without a deep-equal match, a new record takes the maximum id plus one and is
            // registered explicitly.
            var newIfcItem = new IfcStyledRepresentation(target, new IfcId(target.MaxIfcId() + 1), new_contextOfItems_1, new_representationIdentifier_2, new_representationType_3, new_items_4, hash);
            newIfcItem.AddToDatabase();
            map.Add(this.IfcId, newIfcItem.IfcId);
            // Add-ons of this source record are spawned with the new record as their hook.
            if (thisAddOns.TryGetValue(this.IfcId, out List<IfcId> ifcIds) && ifcIds != null)
            {
                foreach (var addOn in ifcIds.Select(id => this.Database.GetObject(id)).Where(x => x != null)) addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, newIfcItem.IfcId);
            }
        }
    }
    /// <summary>
    /// Does nothing because AddOnTo names no host for this type; map and targetAddOns are left
    /// unchanged.
    /// </summary>
    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
    {
    }
    public override bool SameData(IIfcBase item) { return SameContent(item); }
    public override bool SameContent(IIfcBase item)
    {
        // Context, identifier and type are compared with ==, and Items through the set comparison.
        // These are the same fields that ComputeContentHash covers.
        if (item is IfcStyledRepresentation new_item0 && this.ContextOfItems == new_item0.ContextOfItems && this.RepresentationIdentifier == new_item0.RepresentationIdentifier && this.RepresentationType == new_item0.RepresentationType && this.Items.ContentEqualsExpressSet( new_item0.Items)) return true;
        else return false;
    }
    private static uint ComputeContentHash(Entry<IfcId> contextOfItems_1, Entry<IfcId> representationIdentifier_2, Entry<IfcId> representationType_3, Entry<ReadOnlyCollection<IfcId>> items_4)
    {
        // CRC-32 over the attributes in declaration order, with Items added through the set
        // helper; Inverse is returned.
        var crc32 = new Crc32();
        ImportIO.Add(crc32, contextOfItems_1);
        ImportIO.Add(crc32, representationIdentifier_2);
        ImportIO.Add(crc32, representationType_3);
        ImportExtensions.AddExpressSet(crc32, items_4);
        return crc32.Inverse;
    }
    public override IEnumerable<IfcId> AddOnTo()
    {
        // No attribute is treated as a host, so this record is never an add-on.
        return Enumerable.Empty<IfcId>();
    }
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
        var crc32 = new Crc32();
        // callAsAddOn is ignored here, because no attribute points back to a host and all four
        // attributes always enter the hash.
        ImportDeepComparison.AddDeepHash(crc32, this.Database, this.ContextOfItems, addOns);
        ImportDeepComparison.AddDeepHash(crc32, this.Database, this.RepresentationIdentifier, addOns);
        ImportDeepComparison.AddDeepHash(crc32, this.Database, this.RepresentationType, addOns);
        ImportDeepComparison.AddDeepHashExpressSet(crc32, this.Database, this.Items, addOns);
        List<IfcId> xList;
        xList = (addOns != null && addOns.TryGetValue(this.IfcId, out var yList)) ? (yList) : (null);
        // This record's own add-ons are folded in as a set, and null is passed when it has none.
        crc32.Add(SharedDeepComparison.DeepHashExpressSet(this.Database, xList, addOns, true));
        return crc32.Inverse;
    }
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
        if (item == null) return false;
        if (!(item is IfcStyledRepresentation item0)) return false;
        // Attributes are checked in the same order as DeepHash, and the first mismatch returns
        // false; callAsAddOn is ignored, as in DeepHash.
        if (!ImportDeepComparison.DeepEquals(this.Database, this.ContextOfItems, thisAddOns, item0.Database, item0.ContextOfItems, itemAddOns)) return false;
        if (!ImportDeepComparison.DeepEquals(this.Database, this.RepresentationIdentifier, thisAddOns, item0.Database, item0.RepresentationIdentifier, itemAddOns)) return false;
        if (!ImportDeepComparison.DeepEquals(this.Database, this.RepresentationType, thisAddOns, item0.Database, item0.RepresentationType, itemAddOns)) return false;
        if (!ImportDeepComparison.DeepEqualsExpressSet(this.Database, this.Items, thisAddOns, item0.Database, item0.Items, itemAddOns)) return false;
        List<IfcId> xList;
        xList = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var yList)) ? (yList) : (null);
        List<IfcId> zList;
        zList = (itemAddOns != null && itemAddOns.TryGetValue(item0.IfcId, out var wList)) ? (wList) : (null);
        // The final check compares the two records' add-on lists as sets with callAsAddOn true.
        return SharedDeepComparison.DeepEqualsExpressSet(this.Database, xList, thisAddOns, item0.Database, zList, itemAddOns, true);
    }
    }
}
