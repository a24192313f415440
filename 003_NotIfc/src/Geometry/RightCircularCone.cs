/*
 * Wraps a right circular cone primitive, its placement plus a height and a bottom radius, as one
 * version-neutral object for the three supported schemas. The public constructors read an existing
 * entity, turning an absent Position into IfcId.Null and absent numbers into null, and then pass
 * the placement to CsgPrimitive3D. Spawn creates a new entity in the database chosen by db.Version
 * and wraps it with the caller's values.
 */
using System;

namespace NotIfc.Geometry
{
  public sealed class RightCircularCone : CsgPrimitive3D
  {
    /// <summary>
    /// Nullable so that a height missing in the source entity stays distinct from 0.
    /// </summary>
    public readonly double? Height;

    /// <summary>
    /// Bottom radius as read; null when absent and not range-checked.
    /// </summary>
    public readonly double? BottomRadius;

    public override RepresentationItemId RepresentationItemId => RepresentationItemId.RightCircularCone;

    public RightCircularCone(Ifc4x3Add2.IfcRightCircularCone item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.Height.HasValue ? item.Height.Value : null, item.BottomRadius.HasValue ? item.BottomRadius.Value : null) { }
    public RightCircularCone(Ifc2x3.IfcRightCircularCone item) : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.Height.HasValue ? item.Height.Value : null, item.BottomRadius.HasValue ? item.BottomRadius.Value : null) { }
    public RightCircularCone(Ifc4.IfcRightCircularCone item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.Height.HasValue ? item.Height.Value : null, item.BottomRadius.HasValue ? item.BottomRadius.Value : null) { }
    /// <summary>
    /// The placement goes to the base, and the two numbers are stored here unchanged.
    /// </summary>
    RightCircularCone(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcId position, double? height, double? bottomRadius) : base(version, ifcId, position)
    {
      Height = height;
      BottomRadius = bottomRadius;
    }

    /// <summary>
    /// height and bottomRadius are plain doubles and are always written as value entries, so both
    /// fields are non-null after Spawn; only position may be written as a Null entry. Example:
    /// Spawn(db, p, 3, 1) writes and stores 3 and 1.
    /// </summary>
    public static RightCircularCone Spawn(Database db, IfcId position, double height, double bottomRadius)
    {
      switch (db.Version)
      {
        case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
          Ifc2x3.IfcRightCircularCone ifc2x3 = Ifc2x3.IfcRightCircularCone.Spawn(db.Database2x3, position.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position), new Entry<double>(DataEntry.Value, height), new Entry<double>(DataEntry.Value, bottomRadius));
          return new RightCircularCone(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, ifc2x3.IfcId, position, height, bottomRadius);
        case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
          Ifc4.IfcRightCircularCone ifc4 = Ifc4.IfcRightCircularCone.Spawn(db.Database4, position.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position), new Entry<double>(DataEntry.Value, height), new Entry<double>(DataEntry.Value, bottomRadius));
          return new RightCircularCone(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, ifc4.IfcId, position, height, bottomRadius);
        case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
          Ifc4x3Add2.IfcRightCircularCone ifc4x3Add2 = Ifc4x3Add2.IfcRightCircularCone.Spawn(db.Database4x3Add2, position.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position), new Entry<double>(DataEntry.Value, height), new Entry<double>(DataEntry.Value, bottomRadius));
          return new RightCircularCone(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, ifc4x3Add2.IfcId, position, height, bottomRadius);
        // Other versions throw NotImplementedException with the version name before anything is
        // written.
        default:
          throw new NotImplementedException(db.Version.ToString());
      }
    }
  }
}
