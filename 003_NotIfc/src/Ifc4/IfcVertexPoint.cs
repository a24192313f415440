/*
 * Models a vertex tied to geometry through one reference, extending the attribute-less vertex
 * type. Its hash is derived from that reference instead of the base class's shared constant.
 * Creation follows the same pattern: the public constructor registers at once, Spawn reuses the
 * lowest id with the same content or allocates the next one, and the parser falls back to a null
 * entry with a warning. A deep copy spawns the referenced geometry into the target first, then
 * looks for a deep-equal object there before creating one.
 */
using Obtevia;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
namespace NotIfc.Ifc4{
/// <summary>
/// The ClassId override is what makes the inherited IfcVertex comparisons reject instances of this
/// class.
/// </summary>
public sealed class IfcVertexPoint: IfcVertex, IIfcPointOrVertexPoint {

/// <summary>
/// The reference to the geometry; it counts as a reference only when Data is Value and the id is
/// not null.
/// </summary>
public readonly Entry<IfcId> VertexGeometry;
public override IfcClassId ClassId() => IfcClassId.IfcVertexPoint;
public IfcVertexPoint(IfcDatabase database, IfcId id, Entry<IfcId> vertexGeometry_1)
: this(database, id, vertexGeometry_1
, ComputeContentHash( vertexGeometry_1)
)
{
AddToDatabase();
}
/// <summary>
/// Chains to the protected IfcVertex constructor, which does not register, so only the public
/// constructor registers the object, and it does so once.
/// </summary>
IfcVertexPoint(IfcDatabase database, IfcId id, Entry<IfcId> vertexGeometry_1, uint contentHash)
:base(database, id, contentHash)
{
VertexGeometry = vertexGeometry_1;
}
public static IfcVertexPoint Spawn(IfcDatabase db, Entry<IfcId> vertexGeometry_1)
{
uint contentHash = ComputeContentHash(vertexGeometry_1);
// The probe has a null database and a null id and is used only as a lookup key.
var ids = db.ExistingIfcId(new IfcVertexPoint(null, IfcId.Null, vertexGeometry_1, contentHash));
if (ids != null){
// The smallest matching id is returned, so identical requests resolve to one object.
return (IfcVertexPoint)(db.GetObject(new IfcId(ids.Min(x => x.Id))));
}
// A database whose highest id is 99 gives the new vertex point id 100.
var newIfcVertexPoint = new IfcVertexPoint(db, new IfcId(db.MaxIfcId() + 1), vertexGeometry_1, contentHash);
newIfcVertexPoint.AddToDatabase();
return newIfcVertexPoint;
}
public static (bool, IfcBase) TryVertexPointFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data){
// A missing first token is treated as "$" rather than causing an index error.
var line = data.Count>0? data[0]: "$";
bool retVal = true;
if(!ImportIO.TryFromIfcString(line, out Entry<IfcId> vertexGeometry_1)){
retVal = false;
Messages.Handle( Messages.Type.Warning, ("IfcVertexPoint " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + line));
vertexGeometry_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
}

// The object is registered even when parsing failed, with a null geometry entry and a false flag.
return (retVal, new IfcVertexPoint(database, id
, vertexGeometry_1));
}
public override string ToString() => (ImportIO.ToIfcString(IfcId) + "= IFCVERTEXPOINT("
+ ImportIO.ToIfcString(VertexGeometry)
+ ");");
public override IEnumerable<IfcId> ReferencedIfcIds()
{
// A null or unpopulated entry yields nothing, so such a vertex point reports no references.
if (VertexGeometry.Data == DataEntry.Value && !VertexGeometry.Value.IsNull){
yield return VertexGeometry.Value;
}
}
public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other){
var copyId = this.IfcId.IfcIdCopy(map);
// Both the vertex point's own id and its geometry reference go through the same id map.
var copyX = VertexGeometry.IfcIdCopy(map);
var copy = new IfcVertexPoint(other, copyId, copyX);
}
public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns){
    if (!map.ContainsKey(IfcId)) { 
        // The geometry is spawned into the target first, so copyX carries target ids for hashing,
        // probing and the new object.
        var copyX = VertexGeometry.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var contentHash = ComputeContentHash(copyX);
        var ids = target.ExistingIfcId(new IfcVertexPoint(null, IfcId.Null, copyX, contentHash));
        if (ids != null){
            foreach (var id in ids.OrderBy(x => x.Id)){
                var obj = (IfcVertexPoint)target.GetObject(id);
                // Hash matches are confirmed with DeepEquals in ascending id order, and the first
                // confirmed one is reused.
                if (DeepEquals(thisAddOns, obj, targetAddOns, false)){
                    map.Add(IfcId, id);
                    return;
                }
            }
        }

        var copy = new IfcVertexPoint(target, new IfcId(target.MaxIfcId() + 1), copyX, contentHash);
        copy.AddToDatabase();
        // Recording the mapping before spawning add-ons makes later deep-copy calls on this object
        // return early.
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
if (item is IfcVertexPoint x)
{
// Compares the raw entries only; cross-database equality is handled by DeepEquals.
return VertexGeometry == x.VertexGeometry;}
return false;

}
/// <summary>
/// Hides the parameterless IfcVertex version, so vertex points hash by their geometry reference
/// instead of the shared constant.
/// </summary>
static uint ComputeContentHash(Entry<IfcId> vertexGeometry_1){
Crc32 _content_uint32_checksum = new Crc32();
ImportIO.Add(_content_uint32_checksum, vertexGeometry_1);
return  _content_uint32_checksum.Inverse;
}
public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn){
Crc32 crc = new Crc32();

// The geometry's deep hash comes first, then the add-on set, mirroring the order DeepEquals checks
// them in.
crc.AddDeepHash((IfcDataStorage)Database, VertexGeometry, addOns);
List<IfcId> thisAddOns = (addOns != null && addOns.TryGetValue(IfcId, out var n1)) ? n1 : null;
crc.Add(SharedDeepComparison.DeepHashExpressSet(this.Database, thisAddOns, addOns, true));
return crc.Inverse;
}
public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
    if (item == null) { return false; }
    if (!(item is IfcVertexPoint x)) { return false; }
    
    // The geometry references are compared deeply, each in its own database, before the add-on
    // sets are compared.
    if (!((IfcDataStorage)Database).DeepEquals(VertexGeometry, thisAddOns, (IfcDataStorage)x.Database, x.VertexGeometry, itemAddOns)) { return false; } 
    
    List<IfcId> thisAddOnsT = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var n1)) ? n1 : null;
    List<IfcId> itemAddOnsT = (itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out var n2)) ? n2 : null;
    return SharedDeepComparison.DeepEqualsExpressSet(this.Database, thisAddOnsT, thisAddOns, x.Database, itemAddOnsT, itemAddOns, true);
}
}

}
