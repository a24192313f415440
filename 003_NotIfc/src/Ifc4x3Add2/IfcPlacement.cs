using System.Collections.Generic;
namespace NotIfc.Ifc4x3Add2;
public abstract class IfcPlacement : IfcGeometricRepresentationItem
{
    public readonly Entry<IfcId> Location;
    /// <summary>
    /// Location is stored as given.
    /// </summary>
    protected IfcPlacement(IfcDatabase database, IfcId id, Entry<IfcId> location_1, uint contentHash) : base(database, id, contentHash)
    {
        Location = location_1;
    }
    /// <summary>
    /// Returns all IfcId referenced via IfcRoot Attributes and addons.
    /// </summary>
    /// <returns>The referenced IfcId's.</returns>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
        // Location is yielded only when it holds a value and is non-null, so unset or null
        // placements add nothing to the reference list.
        if (Location.Data == DataEntry.Value && !Location.Value.IsNull)
            yield return Location.Value;
    }
}
