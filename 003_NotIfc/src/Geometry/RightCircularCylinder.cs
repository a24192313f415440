/*
 * Wraps a right circular cylinder primitive, its placement plus a height and a radius, as one
 * version-neutral object over the three supported schemas. The public constructors map an existing
 * entity's absent Position to IfcId.Null and absent numbers to null, then pass the placement to
 * CsgPrimitive3D. Spawn goes the other way: it creates a new entity in the database for db.Version
 * and wraps it with the arguments given.
 */
using System;

namespace NotIfc.Geometry
{
  public sealed class RightCircularCylinder : CsgPrimitive3D
  {
    /// <summary>
    /// Nullable so that a height missing in the source entity is not confused with 0.
    /// </summary>
    public readonly double? Height;

    /// <summary>
    /// Radius as read; null when absent, with no range check.
    /// </summary>
    public readonly double? Radius;

    public override RepresentationItemId RepresentationItemId => RepresentationItemId.RightCircularCylinder;

    public RightCircularCylinder(Ifc4x3Add2.IfcRightCircularCylinder item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.Height.HasValue ? item.Height.Value : null, item.Radius.HasValue ? item.Radius.Value : null) { }
    public RightCircularCylinder(Ifc2x3.IfcRightCircularCylinder item) : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.Height.HasValue ? item.Height.Value : null, item.Radius.HasValue ? item.Radius.Value : null) { }
    public RightCircularCylinder(Ifc4.IfcRightCircularCylinder item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.Height.HasValue ? item.Height.Value : null, item.Radius.HasValue ? item.Radius.Value : null) { }
    /// <summary>
    /// Only the placement goes to the base; height and radius are kept in this class as given.
    /// </summary>
    RightCircularCylinder(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcId position, double? height, double? radius) : base(version, ifcId, position)
    {
      Height = height;
      Radius = radius;
    }

    /// <summary>
    /// Both numbers are plain doubles, so they are always written as value entries and are never
    /// null in the returned wrapper; only position can become a Null entry. Example: Spawn(db,
    /// IfcId.Null, 5, 0.5) writes a Null position with the values 5 and 0.5.
    /// </summary>
    public static RightCircularCylinder Spawn(Database db, IfcId position, double height, double radius)
    {
      switch (db.Version)
      {
        case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
          Ifc2x3.IfcRightCircularCylinder ifc2x3 = Ifc2x3.IfcRightCircularCylinder.Spawn(db.Database2x3, position.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position), new Entry<double>(DataEntry.Value, height), new Entry<double>(DataEntry.Value, radius));
          return new RightCircularCylinder(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, ifc2x3.IfcId, position, height, radius);
        case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
          Ifc4.IfcRightCircularCylinder ifc4 = Ifc4.IfcRightCircularCylinder.Spawn(db.Database4, position.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position), new Entry<double>(DataEntry.Value, height), new Entry<double>(DataEntry.Value, radius));
          return new RightCircularCylinder(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, ifc4.IfcId, position, height, radius);
        case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
          Ifc4x3Add2.IfcRightCircularCylinder ifc4x3Add2 = Ifc4x3Add2.IfcRightCircularCylinder.Spawn(db.Database4x3Add2, position.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position), new Entry<double>(DataEntry.Value, height), new Entry<double>(DataEntry.Value, radius));
          return new RightCircularCylinder(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, ifc4x3Add2.IfcId, position, height, radius);
        // Versions outside the three handled ones throw NotImplementedException carrying the
        // version name.
        default:
          throw new NotImplementedException(db.Version.ToString());
      }
    }
  }
}
