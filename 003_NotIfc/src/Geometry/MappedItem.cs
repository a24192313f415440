using System;
namespace NotIfc.Geometry;

/// <summary>
/// The entity IfcMappedItem provides the instantiatable entity class for the subtypes of IfcRepresentationItem. The
/// mapping target defines, where the mapping source will be located within the reference coordinate system. Mapping
/// target is the local placement of the mapping source. This kind of item is an instance of IfcRepresentationItem
/// where the item is defined by MappingSource.shapeRepresentation. It should be noted that more than one instance of
/// IfcMappedItem may reference the same instance of IfcRepresentationMap for its MappingSource attribute value, This
/// permits instancing in that the collection of representation items within the IfcRepresentationMap.
/// MappingSource.MappedRepresentation are instantiated at several places.
/// </summary>
public sealed class MappedItem : RepresentationItem
{
    /// <summary>
    /// Used to link map of geometry item to be applied to target. It's reference is given on behalf of the related map
    /// (SELF\IfcMappedItem.MappingSource -> IfcRepresentationMap.MappedRepresentation -> IfcRepresentation.Items).
    /// </summary>
    public readonly IfcId MappingSource;

    /// <summary>
    /// The operator that shall be used for mapping between the given MappingSource and the IfcRepresentationMap of the
    /// associated target item.
    /// </summary>
    public readonly IfcId MappingTarget;

    public override RepresentationItemId RepresentationItemId => RepresentationItemId.MappedItem;

    /// <summary>
    /// A missing MappingSource or MappingTarget becomes IfcId.Null. This matches how Spawn writes
    /// IfcId.Null as a null entry, so absence survives a round trip.
    /// </summary>
    public MappedItem(Ifc2x3.IfcMappedItem item) :
        this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.MappingSource.HasValue ? item.MappingSource.Value : IfcId.Null, item.MappingTarget.HasValue ? item.MappingTarget.Value : IfcId.Null)
    { }

    public MappedItem(Ifc4.IfcMappedItem item) :
        this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.MappingSource.HasValue ? item.MappingSource.Value : IfcId.Null, item.MappingTarget.HasValue ? item.MappingTarget.Value : IfcId.Null)
    { }

    public MappedItem(Ifc4x3Add2.IfcMappedItem item) :
        this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.MappingSource.HasValue ? item.MappingSource.Value : IfcId.Null, item.MappingTarget.HasValue ? item.MappingTarget.Value : IfcId.Null)
    { }

    /// <summary>
    /// Private: instances come only from a schema record or from Spawn, so Version always names the
    /// schema the record belongs to.
    /// </summary>
    private MappedItem(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcId mappingSource, IfcId mappingTarget) : base(version, ifcId)
    {
        MappingSource = mappingSource;
        MappingTarget = mappingTarget;
    }

    /// <summary>
    /// Writes an IfcMappedItem to the database for db.Version. Either reference may be IfcId.Null
    /// and is then written as a null entry. The wrapper keeps the ids passed in rather than values
    /// read back from the record. Unknown versions throw NotImplementedException.
    /// </summary>
    public static MappedItem Spawn(Database db, IfcId mappingSource, IfcId mappingTarget)
    {
        switch (db.Version)
        {
            case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
            {
                // Source comes before target. Both are IfcId, so swapping them would compile and
                // silently store each reference in the other attribute.
                var item = Ifc2x3.IfcMappedItem.Spawn(db.Database2x3,
                    mappingSource.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, mappingSource),
                    mappingTarget.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, mappingTarget));
                return new MappedItem(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, mappingSource, mappingTarget);
            }
            case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
            {
                var item = Ifc4.IfcMappedItem.Spawn(db.Database4,
                    mappingSource.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, mappingSource),
                    mappingTarget.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, mappingTarget));
                return new MappedItem(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, mappingSource, mappingTarget);
            }
            case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
            {
                var item = Ifc4x3Add2.IfcMappedItem.Spawn(db.Database4x3Add2,
                    mappingSource.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, mappingSource),
                    mappingTarget.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, mappingTarget));
                return new MappedItem(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, mappingSource, mappingTarget);
            }
        }
        throw new NotImplementedException(db.Version.ToString());
    }
}
