/*
 * Models a loop built from a single vertex reference, stored as an Entry that holds either an id
 * or a null entry. The parsing factory reads that reference from the first data token. If the
 * token cannot be parsed, it substitutes a null entry, logs a warning, and still creates and
 * registers the object. Spawn and SpawnDeepCopyTo avoid duplicates by hashing the reference and
 * reusing an existing matching object. SpawnDeepCopyTo first copies the referenced vertex into the
 * target, so the hash and the comparisons work on target-side ids.
 */
using Obtevia;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4{
public sealed class IfcVertexLoop: IfcLoop {

/// <summary>
/// Data tells whether the entry holds a value or is null; Value is meaningful only in the first
/// case.
/// </summary>
public readonly Entry<IfcId> LoopVertex;
public override IfcClassId ClassId() => IfcClassId.IfcVertexLoop;
public IfcVertexLoop(IfcDatabase database, IfcId id, Entry<IfcId> loopVertex_1)
: this(database, id, loopVertex_1
, ComputeContentHash( loopVertex_1)
)
{
AddToDatabase();
}
/// <summary>
/// Sets the field without registering, which lets Spawn and SpawnDeepCopyTo build throwaway lookup
/// probes.
/// </summary>
IfcVertexLoop(IfcDatabase database, IfcId id, Entry<IfcId> loopVertex_1, uint contentHash)
:base(database, id, contentHash)
{
LoopVertex = loopVertex_1;
}
public static IfcVertexLoop Spawn(IfcDatabase db, Entry<IfcId> loopVertex_1)
{
uint contentHash = ComputeContentHash(loopVertex_1);
var ids = db.ExistingIfcId(new IfcVertexLoop(null, IfcId.Null, loopVertex_1, contentHash));
if (ids != null){
// The lowest matching id is chosen, so repeated calls with the same reference return the same
// loop.
return (IfcVertexLoop)(db.GetObject(new IfcId(ids.Min(x => x.Id))));
}
var newIfcVertexLoop = new IfcVertexLoop(db, new IfcId(db.MaxIfcId() + 1), loopVertex_1, contentHash);
newIfcVertexLoop.AddToDatabase();
return newIfcVertexLoop;
}
public static (bool, IfcBase) TryVertexLoopFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data){
// An empty data list is read as the token "$" instead of indexing past the end of the list.
var line = data.Count>0? data[0]: "$";
bool retVal = true;
if(!ImportIO.TryFromIfcString(line, out Entry<IfcId> loopVertex_1)){
retVal = false;
Messages.Handle( Messages.Type.Warning, ("IfcVertexLoop " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + line));
loopVertex_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
}

// The object is built and registered even when parsing failed; the false flag is the caller's only
// signal of that.
return (retVal, new IfcVertexLoop(database, id
, loopVertex_1));
}
public override string ToString() => (ImportIO.ToIfcString(IfcId) + "= IFCVERTEXLOOP("
+ ImportIO.ToIfcString(LoopVertex)
+ ");");
public override IEnumerable<IfcId> ReferencedIfcIds()
{
// Only a populated, non-null reference counts, so a loop with a null entry yields no ids.
if (LoopVertex.Data == DataEntry.Value && !LoopVertex.Value.IsNull){
yield return LoopVertex.Value;
}
}
public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other){
var copyId = this.IfcId.IfcIdCopy(map);
// The reference is translated through the same map used for the loop's own id.
var copyX = LoopVertex.IfcIdCopy(map);
var copy = new IfcVertexLoop(other, copyId, copyX);
}
public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns){
    if (!map.ContainsKey(IfcId)) { 
        // The referenced vertex is spawned into the target first; copyX then holds target-side
        // ids, which the hash and the probe below depend on.
        var copyX = LoopVertex.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var contentHash = ComputeContentHash(copyX);
        var ids = target.ExistingIfcId(new IfcVertexLoop(null, IfcId.Null, copyX, contentHash));
        if (ids != null){
            foreach (var id in ids.OrderBy(x => x.Id)){
                var obj = (IfcVertexLoop)target.GetObject(id);
                // Candidates that share the hash are confirmed in ascending id order, and the
                // first deep-equal one is mapped and reused.
                if (DeepEquals(thisAddOns, obj, targetAddOns, false)){
                    map.Add(IfcId, id);
                    return;
                }
            }
        }

        var copy = new IfcVertexLoop(target, new IfcId(target.MaxIfcId() + 1), copyX, contentHash);
        copy.AddToDatabase();
        // The mapping is recorded before the add-ons are spawned, so a repeated SpawnDeepCopyTo on
        // this loop exits at the ContainsKey check.
        map.Add(IfcId, copy.IfcId);
        if (thisAddOns.TryGetValue(IfcId, out var addOns)){
            if (addOns != null){
                foreach (var item in addOns.Select(id => Database.GetObject(id)).Where(x => x != null)){
                    item.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId);
                }
            }
        }



    }
}
public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId){
}
public override bool SameData(IIfcBase item) => SameContent(item);
public override bool SameContent(IIfcBase item)
{
if (item is IfcVertexLoop x)
{
// Compares the stored entries themselves, whereas DeepEquals follows them into their databases.
return LoopVertex == x.LoopVertex;}
return false;

}
/// <summary>
/// The checksum covers only the entry, so loops holding the same entry get equal hashes.
/// </summary>
static uint ComputeContentHash(Entry<IfcId> loopVertex_1){
Crc32 _content_uint32_checksum = new Crc32();
ImportIO.Add(_content_uint32_checksum, loopVertex_1);
return  _content_uint32_checksum.Inverse;
}
public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn){
Crc32 crc = new Crc32();

// The referenced vertex's deep hash is folded in before the add-on set, so the hash reflects the
// vertex's content rather than its id.
crc.AddDeepHash((IfcDataStorage)Database, LoopVertex, addOns);
List<IfcId> thisAddOns = (addOns != null && addOns.TryGetValue(IfcId, out var n1)) ? n1 : null;
crc.Add(SharedDeepComparison.DeepHashExpressSet(this.Database, thisAddOns, addOns, true));
return crc.Inverse;
}
public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
    if (item == null) { return false; }
    if (!(item is IfcVertexLoop x)) { return false; }
    
    // Each reference is resolved in its own database, which lets loops stored in different
    // databases compare equal.
    if (!((IfcDataStorage)Database).DeepEquals(LoopVertex, thisAddOns, (IfcDataStorage)x.Database, x.LoopVertex, itemAddOns)) { return false; } 
    
    List<IfcId> thisAddOnsT = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var n1)) ? n1 : null;
    List<IfcId> itemAddOnsT = (itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out var n2)) ? n2 : null;
    return SharedDeepComparison.DeepEqualsExpressSet(this.Database, thisAddOnsT, thisAddOns, x.Database, itemAddOnsT, itemAddOns, true);
}
}

}
