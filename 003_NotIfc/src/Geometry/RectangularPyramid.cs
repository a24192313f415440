/*
 * Wraps a rectangular pyramid primitive, its placement and three lengths, as one version-neutral
 * object over the three supported schemas. The public constructors read an existing entity,
 * turning an absent Position into IfcId.Null and absent lengths into null, and pass the placement
 * to CsgPrimitive3D. Spawn creates a new entity in the database picked by db.Version and wraps it
 * with the values given.
 */
using System;

namespace NotIfc.Geometry
{
  public sealed class RectangularPyramid : CsgPrimitive3D
  {
    /// <summary>
    /// Nullable so that a length missing in the source entity stays distinct from 0.
    /// </summary>
    public readonly double? XLength;

    public readonly double? YLength;

    /// <summary>
    /// Height as read; null when absent.
    /// </summary>
    public readonly double? Height;

    public override RepresentationItemId RepresentationItemId => RepresentationItemId.RectangularPyramid;

    public RectangularPyramid(Ifc4x3Add2.IfcRectangularPyramid item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.XLength.HasValue ? item.XLength.Value : null, item.YLength.HasValue ? item.YLength.Value : null, item.Height.HasValue ? item.Height.Value : null) { }
    public RectangularPyramid(Ifc2x3.IfcRectangularPyramid item) : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.XLength.HasValue ? item.XLength.Value : null, item.YLength.HasValue ? item.YLength.Value : null, item.Height.HasValue ? item.Height.Value : null) { }
    public RectangularPyramid(Ifc4.IfcRectangularPyramid item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.XLength.HasValue ? item.XLength.Value : null, item.YLength.HasValue ? item.YLength.Value : null, item.Height.HasValue ? item.Height.Value : null) { }
    /// <summary>
    /// Only the placement goes to the base. The three lengths are stored here unchanged, with no
    /// range checks.
    /// </summary>
    RectangularPyramid(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcId position, double? xLength, double? yLength, double? height) : base(version, ifcId, position)
    {
      XLength = xLength;
      YLength = yLength;
      Height = height;
    }

    /// <summary>
    /// The lengths are plain doubles, so each is always written as a value entry and none of the
    /// wrapper's length fields is null after Spawn; only position can become a Null entry. Example:
    /// Spawn(db, IfcId.Null, 2, 3, 4) writes a Null position and the values 2, 3 and 4.
    /// </summary>
    public static RectangularPyramid Spawn(Database db, IfcId position, double xLength, double yLength, double height)
    {
      switch (db.Version)
      {
        case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
          Ifc2x3.IfcRectangularPyramid ifc2x3 = Ifc2x3.IfcRectangularPyramid.Spawn(db.Database2x3, position.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position), new Entry<double>(DataEntry.Value, xLength), new Entry<double>(DataEntry.Value, yLength), new Entry<double>(DataEntry.Value, height));
          return new RectangularPyramid(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, ifc2x3.IfcId, position, xLength, yLength, height);
        case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
          Ifc4.IfcRectangularPyramid ifc4 = Ifc4.IfcRectangularPyramid.Spawn(db.Database4, position.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position), new Entry<double>(DataEntry.Value, xLength), new Entry<double>(DataEntry.Value, yLength), new Entry<double>(DataEntry.Value, height));
          return new RectangularPyramid(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, ifc4.IfcId, position, xLength, yLength, height);
        case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
          // Same mapping as the two branches above, written to db.Database4x3Add2.
          var ifc4x3Add2 = Ifc4x3Add2.IfcRectangularPyramid.Spawn(db.Database4x3Add2, position.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position), new Entry<double>(DataEntry.Value, xLength), new Entry<double>(DataEntry.Value, yLength), new Entry<double>(DataEntry.Value, height));
          return new RectangularPyramid(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, ifc4x3Add2.IfcId, position, xLength, yLength, height);
        // Other versions throw NotImplementedException with the version name and write nothing.
        default:
          throw new NotImplementedException(db.Version.ToString());
      }
    }
  }
}
