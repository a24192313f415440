using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;

/// <summary>
/// Implementation of IFC4X3_ADD2
/// </summary>
/// <preliminary>
/// Specifies a path of  point or curve elements which are inserted within the domain of a surface element, i.e. topological face, and which shall be connected by curve bound elements. 
/// 
/// Definition from ISO/CD 10303-42:1992:
/// An edge loop is a connected list of oriented edges which forms the domain of some surface bounded by the edge loop.
/// 
/// If a loop is an outer boundary of a surface, the orientations of its oriented edges must be such that, when viewed from the exterior of the surface, the edge loop is defined in an anticlockwise direction.
/// 
/// If a loop is an inner boundary of a surface, the orientations of its oriented edges must be such that, when viewed from the exterior of the surface, the edge loop is defined in a clockwise direction.
/// 
/// When a surface has several loops, one loop (the outer boundary of the surface) shall have all its edges oriented in an anticlockwise direction, when viewed from the exterior of the surface, and the other loops (the inner boundaries of the surface) shall have all their edges oriented in a clockwise direction, when viewed from the exterior of the surface.
/// </preliminary>
namespace NotIfc.Ifc4x3Add2
{

/// <summary>
/// An edge loop holding one ordered list of edge ids; instances with equal lists are shared through
/// Spawn rather than duplicated.
/// </summary>
public sealed class IfcEdgeLoop : IfcLoop
{
    public readonly Entry <ReadOnlyCollection<IfcId>> EdgeList;
    public override IfcClassId ClassId() => IfcClassId.IfcEdgeLoop;
    public IfcEdgeLoop(
            IfcDatabase database,
            IfcId id,
            Entry <ReadOnlyCollection<IfcId>> edgeList_1) 
    : this(
            database,
            id,
            edgeList_1,
            ComputeContentHash(edgeList_1)
    ) {
        // The public constructor registers itself, so every caller that builds one, including
        // parsing and copying, ends up with it in the database.
        AddToDatabase();
    }
    /// <summary>
    /// Takes a precomputed hash so Spawn can build an unregistered probe without hashing twice; a
    /// null database here means the object is only used for lookup.
    /// </summary>
    private IfcEdgeLoop(
            IfcDatabase database,
            IfcId id,
            Entry <ReadOnlyCollection<IfcId>> edgeList_1,
            uint contentHash) 
            : base(database, id, contentHash)
    {
        EdgeList = edgeList_1;
    }
    /// <summary>
    /// Adds an object to the database with the given parameters. If an object is already present with the same parameters, this is returned rather than adding a duplicate.
    /// </summary>
    public static IfcEdgeLoop Spawn(
            IfcDatabase db,
            Entry <ReadOnlyCollection<IfcId>> edgeList_1) {
        var contentHash = ComputeContentHash(edgeList_1);
        // The probe uses IfcId.Null and no database and is never added; it exists only so the
        // database can match content against stored loops.
        var existing = db.ExistingIfcId(new IfcEdgeLoop(null, IfcId.Null, edgeList_1, contentHash));
        if (existing != null) {
            // When several stored loops match, the lowest id wins, so repeated calls with the same
            // list always return the same object.
            return (IfcEdgeLoop) db.GetObject(new IfcId(existing.Select(x=>x.Id).Min()));
        }
        // New ids are one above the current maximum, so ids grow and are not reused from gaps.
        var r = new IfcEdgeLoop(db, new IfcId(db.MaxIfcId() + 1), edgeList_1, contentHash);
        r.AddToDatabase();
        return r;
    }
    /// <summary>
    /// In the file, the values are separated by commas. Take a substring per value, then parse the substring depending upon the type of value. Check the results for null, due to unsupported values, etc.
    /// </summary>
    public static (bool, IfcBase) TryEdgeLoopFromIfcString(
            IfcDatabase database,
            IfcId id,
            QGuid c,
            List<string> data
    ) {
        var r = true;
        string s;
        // A missing trailing value is read as "$", the unset marker, so short records fail or
        // parse as unset rather than throwing on the index.
        s = 0 < data.Count ? data[0] : "$";
        if (!ImportIO.TryFromIfcString(s, out Entry <ReadOnlyCollection<IfcId>> edgeList_1)) {
            r = false;
            Messages.Handle(Messages.Type.Error, $"IfcEdgeLoop {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {s}");
            // On a parse failure the list becomes unset with an empty collection, so the loop is
            // still created and registered and the caller learns of the failure only from the
            // false flag.
            edgeList_1 = new Entry <ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
        }
        return (r, new IfcEdgeLoop(database, id, edgeList_1));
    }
    /// <summary>
    /// Produce IFC text equivalent
    /// </summary>
    public override string ToString() {
        return IfcId.ToIfcString() + "= IFCEDGELOOP("
            + $"{ImportIO.ToIfcString(this.EdgeList)});";
    }
    /// <summary>
    /// Referenced entities which must exist for this item to be valid
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds() {
        // Unset or null lists yield nothing, and null ids inside the list are skipped, so only
        // real references are reported.
        if (EdgeList.Data == DataEntry.Value && EdgeList.Value != null) {
            foreach (var c in EdgeList.Value.Where(id => ! id.IsNull)) {
                yield return c;
            }
        }
    }//ReferencedIfcIds
    public override void AddCopyTo(
            Dictionary<IfcId ,IfcId> map, 
            IfcDatabase other) {
        // Ids are translated through the map, so referenced edges must already have mapped ids in
        // the other database before this is copied.
        IfcId cId = IfcId.IfcIdCopy(map);
        Entry <ReadOnlyCollection<IfcId>> edgeList_1 = this.EdgeList.IfcIdCopy(map);
        new IfcEdgeLoop(other, cId, edgeList_1);
    }//AddCopyTo
    /// <summary>
    /// Are contained data the same, independent of contained IfcIds
    /// </summary>
    public override bool SameData(IIfcBase item) => SameContent(item);
    /// <summary>
    /// Is same content as other item. 
    /// See also IfcBase.SameData() - checks GlobalId's are equal; 
    /// Or simpler test: IfcId.SameIfcId()
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
        if (item is IfcEdgeLoop typedItem)
        {
            return
                   this.EdgeList.ContentEquals ( typedItem.EdgeList ) 
            ;
        }
        return false;
    }

    private static uint ComputeContentHash(
            Entry <ReadOnlyCollection<IfcId>> edgeList_1) {
        var crc = new Crc32();
        // The hash covers only the edge list, matching SameContent, so equal lists always give
        // equal hashes for the duplicate lookup.
        crc.Add(edgeList_1);
        return crc.Inverse;
    }
    public override IEnumerable<IfcId> AddOnTo() {
        return Enumerable.Empty<IfcId>();
    }
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
        Crc32 crc = new Crc32();
        crc.AddDeepHash(this.Database, this.EdgeList, addOns);
        var aggregationAddons = addOns != null 
             && addOns.TryGetValue(this.IfcId, out var v1)
                ? v1
                : null;
        crc.Add(SharedDeepComparison.DeepHashExpressSet(this.Database, aggregationAddons, addOns, true));
        return crc.Inverse;
    }
    //DeepHash
    public override bool DeepEquals(
        Dictionary<IfcId, List<IfcId>> thisAddOns,
        IIfcBase item, 
        Dictionary<IfcId, List<IfcId>> itemAddOns, 
        bool callAsAddOn)
    {
        if (item == null) {
            return false;
        }
        if (!(item is IfcEdgeLoop))
        {
            return false;
        }
        IfcEdgeLoop typedItem = (IfcEdgeLoop)item;
        if (! ImportDeepComparison.DeepEquals(this.Database, this.EdgeList, thisAddOns, typedItem.Database, typedItem.EdgeList, itemAddOns))
        {
            return false;
        }
        var aggregationAddons = thisAddOns != null 
            && thisAddOns.TryGetValue(this.IfcId, out var v1)
            ? v1
            : null;
        var typedItemAggregationAddons = itemAddOns != null
            && itemAddOns.TryGetValue(typedItem.IfcId, out var v2)
            ? v2
            : null;
        return SharedDeepComparison.DeepEqualsExpressSet(this.Database, aggregationAddons, thisAddOns, typedItem.Database, typedItemAggregationAddons, itemAddOns, true);
    }
    //DeepEquals
}//IfcEdgeLoop
} //namespace
