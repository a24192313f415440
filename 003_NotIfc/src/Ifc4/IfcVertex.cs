/*
 * Models a topological vertex with no attributes, so every instance gets the same content hash and
 * instances differ only by id and by any add-ons attached to them. The public constructor
 * registers the object at once. Spawn reuses the lowest matching id or allocates the next one.
 * SpawnDeepCopyTo maps the object into another database, reusing a deep-equal object there before
 * creating one.
 */
using Obtevia;
using System.Collections.Generic;
using System.Linq;
namespace NotIfc.Ifc4{
public class IfcVertex : IfcTopologicalRepresentationItem{
public override IfcClassId ClassId() => IfcClassId.IfcVertex;
/// <summary>
/// Registers the object right after the protected constructor runs; the protected constructor by
/// itself leaves the object unregistered.
/// </summary>
public IfcVertex(IfcDatabase database, IfcId id)
: this(database, id, ComputeContentHash()){
AddToDatabase();
}
protected IfcVertex(IfcDatabase database, IfcId id, uint contentHash)
: base(database, id, contentHash){
}
public static IfcVertex Spawn(IfcDatabase db){
uint contentHash = ComputeContentHash();
// The probe is built through the protected constructor with a null database and a null id, so it
// serves only as a lookup key and is never registered.
var ids = db.ExistingIfcId(new IfcVertex(null, IfcId.Null, contentHash));
if (ids != null){
// Several ids can share the same content; taking the smallest makes repeated calls return the same
// object.
return (IfcVertex)(db.GetObject(new IfcId(ids.Min(x => x.Id))));
}
// A new id is one past the current maximum, so a database whose highest id is 41 gives the new
// vertex 42.
var newIfcVertex = new IfcVertex(db, new IfcId(db.MaxIfcId() + 1), contentHash);
newIfcVertex.AddToDatabase();
return newIfcVertex;
}
public static (bool, IfcBase) TryVertexFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data){
// The data and the guid are ignored, because a bare vertex has nothing to parse, so this factory
// reports success on every call.
return (true, new IfcVertex(database, id));
}
public override string ToString() => (ImportIO.ToIfcString(IfcId) + "= IFCVERTEX();");
/// <summary>
/// A bare vertex references no other objects.
/// </summary>
public override IEnumerable<IfcId> ReferencedIfcIds() => Enumerable.Empty<IfcId>();
public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other){
var copyId = this.IfcId.IfcIdCopy(map);
// The public constructor registers the copy in the other database under the id that map supplies.
var copy = new IfcVertex(other, copyId);
}
public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns){
    // If the object is already mapped, it was copied or matched earlier, and nothing is done.
    if (!map.ContainsKey(IfcId)) { 
        var contentHash = ComputeContentHash();
        var ids = target.ExistingIfcId(new IfcVertex(null, IfcId.Null, contentHash));
        if (ids != null){
            foreach (var id in ids.OrderBy(x => x.Id)){
                var obj = (IfcVertex)target.GetObject(id);
                // Every vertex shares one content hash, so candidates are tried in ascending id
                // order and the first one whose add-ons also match deeply is reused.
                if (DeepEquals(thisAddOns, obj, targetAddOns, false)){
                    map.Add(IfcId, id);
                    return;
                }
            }
        }

        var copy = new IfcVertex(target, new IfcId(target.MaxIfcId() + 1), contentHash);
        copy.AddToDatabase();
        // The mapping is recorded before the add-ons are spawned, so any later SpawnDeepCopyTo
        // call on this object returns early at the ContainsKey check.
        map.Add(IfcId, copy.IfcId);
        // Here thisAddOns is dereferenced directly, so this path needs a non-null dictionary.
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
public override bool SameContent(IIfcBase item){
if (item is IfcVertex x){
// This is false for an IfcVertexPoint, because that subclass overrides ClassId, so plain vertices
// never match vertex points.
return IfcClassId.IfcVertex == x.ClassId();
}
return false;
}
/// <summary>
/// With no attributes to hash, this returns the same fixed value for every vertex.
/// </summary>
static uint ComputeContentHash(){
uint _content_uint32_checksum = uint.MaxValue;
return  _content_uint32_checksum;
}
public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn){
Crc32 crc = new Crc32();
List<IfcId> thisAddOns = (addOns != null && addOns.TryGetValue(IfcId, out var n1)) ? n1 : null;
// Only the add-on set contributes, since the vertex itself carries no data.
crc.Add(SharedDeepComparison.DeepHashExpressSet(this.Database, thisAddOns, addOns, true));
return crc.Inverse;
}
public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
    if (item == null) { return false; }
    if (!(item is IfcVertex x)) { return false; }
    
    // This rejects subclasses such as IfcVertexPoint even though they pass the type test above.
    if(IfcClassId.IfcVertex != x.ClassId()) {return false;} 
    
    List<IfcId> thisAddOnsT = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var n1)) ? n1 : null;
    List<IfcId> itemAddOnsT = (itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out var n2)) ? n2 : null;
    return SharedDeepComparison.DeepEqualsExpressSet(this.Database, thisAddOnsT, thisAddOns, x.Database, itemAddOnsT, itemAddOns, true);
}
}

}
