/*
 * Abstract base for placement items: it holds one Location reference, passes the content hash on
 * to its base, and reports Location as its only reference when it holds a non-null value.
 */
namespace NotIfc.Ifc4;

using System.Collections.Generic;
using Messages = Obtevia.Messages;
using Obtevia;
using ValueTask = System.Threading.Tasks.ValueTask;

public abstract class IfcPlacement
: IfcGeometricRepresentationItem
{
    public readonly Entry<IfcId> Location;
    
    
    protected IfcPlacement(
    IfcDatabase database, IfcId id, Entry<IfcId> location_1,
    uint contentHash)
    : base(
    database, id,
    contentHash)
    { this.Location = location_1; }
    
    public override IEnumerable<IfcId> ReferencedIfcIds()
    { if(Location.Data == DataEntry.Value) {
    IfcId id = Location.Value; if(id.IsNull == false) yield return Location.Value; }; yield break; }
}
