using System;
namespace NotIfc.Geometry;

/// <summary>
/// An IfcOffsetCurve3D is a 3D curve that is defined as an offset in a specified direction along a 3D basis curve or
/// surface.
/// </summary>
public sealed class OffsetCurve3D : OffsetCurve
{
    /// <summary>
    /// Distance of the offset of BasisCurve point to corresponding point of the IfcOffsetCurve3D. Positive values for
    /// dist stand for offsets in the Normal or in the Left Hand direction of the Curve. The vector product of
    /// curve.tangent X curve.normal will represent the positive offset direction.
    /// Example: In most cases the profile definition (as subtype of IfcCurve) is defined in the IFC coordinate system
    /// started at location LowerLeft corner with the X axis horizontal pointing to the right side, the Y axis vertical
    /// and the Z axis defined as cross product of X and Y. Thus a positive offset of the curve is generated in the
    /// Normal direction that is upwards. For an offset in the left direction the negative value has to be provided.
    /// </summary>
    public readonly double? Distance;

    /// <summary>
    /// Specifies whether the offset curve is allowed to intersect itself. TRUE means that the IfcOffsetCurve3D may
    /// contain loops therefore self intersections may occur. FALSE meaning that the IfcOffsetCurve3D may not contain
    /// loops and self intersections shall not occur (SELF\IfcOffsetCurve3D.SelfIntersect).
    /// </summary>
    public readonly LOGICAL SelfIntersect;

    /// <summary>
    /// Specifies the 3D vector of the offset.
    /// </summary>
    public readonly IfcId RefDirection;

    public override RepresentationItemId RepresentationItemId => RepresentationItemId.OffsetCurve3D;

    public OffsetCurve3D(Ifc2x3.IfcOffsetCurve3D item) : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.BasisCurve.HasValue ? item.BasisCurve.Value : IfcId.Null, item.Distance.HasValue ? item.Distance.Value : null, item.SelfIntersect.HasValue ? item.SelfIntersect.Value : LOGICAL.NULL, item.RefDirection.HasValue ? item.RefDirection.Value : IfcId.Null) { }
    public OffsetCurve3D(Ifc4.IfcOffsetCurve3D item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.BasisCurve.HasValue ? item.BasisCurve.Value : IfcId.Null, item.Distance.HasValue ? item.Distance.Value : null, item.SelfIntersect.HasValue ? item.SelfIntersect.Value : LOGICAL.NULL, item.RefDirection.HasValue ? item.RefDirection.Value : IfcId.Null) { }
    public OffsetCurve3D(Ifc4x3Add2.IfcOffsetCurve3D item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.BasisCurve.HasValue ? item.BasisCurve.Value : IfcId.Null, item.Distance.HasValue ? item.Distance.Value : null, item.SelfIntersect.HasValue ? item.SelfIntersect.Value : LOGICAL.NULL, item.RefDirection.HasValue ? item.RefDirection.Value : IfcId.Null) { }
    /// <summary>
    /// Private, so Spawn is the only way to build one. The basis curve is passed to the OffsetCurve
    /// base; the other three attributes are kept here.
    /// </summary>
    private OffsetCurve3D(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcId basisCurve, double? distance, LOGICAL selfIntersect, IfcId refDirection) : base(version, ifcId, basisCurve)
    {
        Distance = distance;
        SelfIntersect = selfIntersect;
        RefDirection = refDirection;
    }

    /// <summary>
    /// Distance is always written as a value, so a spawned curve never has a null Distance. A
    /// basisCurve or refDirection of IfcId.Null and a selfIntersect of LOGICAL.NULL become null
    /// entries. Unknown versions throw NotImplementedException.
    /// </summary>
    public static OffsetCurve3D Spawn(Database db, IfcId basisCurve, double distance, LOGICAL selfIntersect, IfcId refDirection)
    {
        switch (db.Version)
        {
            case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
            {
                // The order is basis curve, distance, self-intersect, reference direction.
                // basisCurve and refDirection are both IfcId, so swapping them would compile and
                // store the wrong references.
                var item = Ifc2x3.IfcOffsetCurve3D.Spawn(db.Database2x3,
                    basisCurve.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, basisCurve),
                    new Entry<double>(DataEntry.Value, distance),
                    selfIntersect == LOGICAL.NULL ? new Entry<LOGICAL>(DataEntry.Null, LOGICAL.NULL) : new Entry<LOGICAL>(DataEntry.Value, selfIntersect),
                    refDirection.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, refDirection));
                return new OffsetCurve3D(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, basisCurve, distance, selfIntersect, refDirection);
            }
            case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
            {
                var item = Ifc4.IfcOffsetCurve3D.Spawn(db.Database4,
                    basisCurve.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, basisCurve),
                    new Entry<double>(DataEntry.Value, distance),
                    selfIntersect == LOGICAL.NULL ? new Entry<LOGICAL>(DataEntry.Null, LOGICAL.NULL) : new Entry<LOGICAL>(DataEntry.Value, selfIntersect),
                    refDirection.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, refDirection));
                return new OffsetCurve3D(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, basisCurve, distance, selfIntersect, refDirection);
            }
            case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
            {
                var item = Ifc4x3Add2.IfcOffsetCurve3D.Spawn(db.Database4x3Add2,
                    basisCurve.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, basisCurve),
                    new Entry<double>(DataEntry.Value, distance),
                    selfIntersect == LOGICAL.NULL ? new Entry<LOGICAL>(DataEntry.Null, LOGICAL.NULL) : new Entry<LOGICAL>(DataEntry.Value, selfIntersect),
                    refDirection.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, refDirection));
                return new OffsetCurve3D(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, basisCurve, distance, selfIntersect, refDirection);
            }
        }
        throw new NotImplementedException(db.Version.ToString());
    }
}
