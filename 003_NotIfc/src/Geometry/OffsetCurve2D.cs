using System;
namespace NotIfc.Geometry;

/// <summary>
/// An IfcOffsetCurve2D is a 2D curve that is defined as an offset to an associated base curve. The offset direction
/// is provided for a 2 dimensional vector.
/// </summary>
public sealed class OffsetCurve2D : OffsetCurve
{
    /// <summary>
    /// Distance of the offset of BasisCurve point to corresponding point of the IfcOffsetCurve2D. Positive values for
    /// dist stand for offsets in the Normal or in the Left Hand direction of the Curve. The vector product of
    /// curve.tangent X curve.normal will represent the positive offset direction.
    /// Example: In most cases the profile definition (as subtype of IfcCurve) is defined in the IFC coordinate system
    /// started at location LowerLeft corner with the X axis horizontal pointing to the right side, the Y axis vertical
    /// and the Z axis defined as cross product of X and Y. Thus a positive offset of the curve is generated in the
    /// Normal direction that is upwards. For an offset in the left direction the negative value has to be provided.
    /// </summary>
    public readonly double? Distance;

    /// <summary>
    /// Specifies whether the offset curve is allowed to intersect itself. TRUE means that the IfcOffsetCurve2D may
    /// contain loops therefore self intersections may occur. FALSE meaning that the IfcOffsetCurve2D may not contain
    /// loops and self intersections shall not occur (SELF\IfcOffsetCurve2D.SelfIntersect).
    /// </summary>
    public readonly LOGICAL SelfIntersect;

    public override RepresentationItemId RepresentationItemId => RepresentationItemId.OffsetCurve2D;

    public OffsetCurve2D(Ifc2x3.IfcOffsetCurve2D item) : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.BasisCurve.HasValue ? item.BasisCurve.Value : IfcId.Null, item.Distance.HasValue ? item.Distance.Value : null, item.SelfIntersect.HasValue ? item.SelfIntersect.Value : LOGICAL.NULL) { }
    public OffsetCurve2D(Ifc4.IfcOffsetCurve2D item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.BasisCurve.HasValue ? item.BasisCurve.Value : IfcId.Null, item.Distance.HasValue ? item.Distance.Value : null, item.SelfIntersect.HasValue ? item.SelfIntersect.Value : LOGICAL.NULL) { }
    public OffsetCurve2D(Ifc4x3Add2.IfcOffsetCurve2D item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.BasisCurve.HasValue ? item.BasisCurve.Value : IfcId.Null, item.Distance.HasValue ? item.Distance.Value : null, item.SelfIntersect.HasValue ? item.SelfIntersect.Value : LOGICAL.NULL) { }
    /// <summary>
    /// Private, so Spawn is the only way to build one. The basis curve is passed to the OffsetCurve
    /// base; distance and the self-intersect flag are kept here.
    /// </summary>
    private OffsetCurve2D(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcId basisCurve, double? distance, LOGICAL selfIntersect) : base(version, ifcId, basisCurve)
    {
        Distance = distance;
        SelfIntersect = selfIntersect;
    }

    /// <summary>
    /// Distance is required here even though the field is nullable. Spawn therefore always writes
    /// it as a value, and a spawned curve never has a null Distance. A basisCurve of IfcId.Null and
    /// a selfIntersect of LOGICAL.NULL become null entries. Unknown versions throw
    /// NotImplementedException.
    /// </summary>
    public static OffsetCurve2D Spawn(Database db, IfcId basisCurve, double distance, LOGICAL selfIntersect)
    {
        switch (db.Version)
        {
            case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
            {
                // The order is basis curve, distance, self-intersect flag, matching the positional
                // parameters of the schema Spawn.
                var item = Ifc2x3.IfcOffsetCurve2D.Spawn(db.Database2x3,
                    basisCurve.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, basisCurve),
                    new Entry<double>(DataEntry.Value, distance),
                    selfIntersect == LOGICAL.NULL ? new Entry<LOGICAL>(DataEntry.Null, LOGICAL.NULL) : new Entry<LOGICAL>(DataEntry.Value, selfIntersect));
                return new OffsetCurve2D(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, basisCurve, distance, selfIntersect);
            }
            case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
            {
                var item = Ifc4.IfcOffsetCurve2D.Spawn(db.Database4,
                    basisCurve.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, basisCurve),
                    new Entry<double>(DataEntry.Value, distance),
                    selfIntersect == LOGICAL.NULL ? new Entry<LOGICAL>(DataEntry.Null, LOGICAL.NULL) : new Entry<LOGICAL>(DataEntry.Value, selfIntersect));
                return new OffsetCurve2D(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, basisCurve, distance, selfIntersect);
            }
            case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
            {
                var item = Ifc4x3Add2.IfcOffsetCurve2D.Spawn(db.Database4x3Add2,
                    basisCurve.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, basisCurve),
                    new Entry<double>(DataEntry.Value, distance),
                    selfIntersect == LOGICAL.NULL ? new Entry<LOGICAL>(DataEntry.Null, LOGICAL.NULL) : new Entry<LOGICAL>(DataEntry.Value, selfIntersect));
                return new OffsetCurve2D(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, basisCurve, distance, selfIntersect);
            }
        }
        throw new NotImplementedException(db.Version.ToString());
    }
}
