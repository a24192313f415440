/*
 * Wraps a revolved area solid as one version-neutral object over the three supported schemas; it
 * holds a swept area, a placement, an axis reference and an angle. The swept area and position go
 * to SweptAreaSolid, while the axis and angle stay here. The class is not sealed and its full
 * constructor is protected, so derived classes can chain to it. Spawn writes a new entity into the
 * database for db.Version and wraps it with the arguments passed.
 */
using System;

namespace NotIfc.Geometry
{
  public class RevolvedAreaSolid : SweptAreaSolid
  {
    /// <summary>
    /// Reference to the axis entity; IfcId.Null when the source entity had none.
    /// </summary>
    public readonly IfcId Axis;

    /// <summary>
    /// Angle as read; null when absent. No unit conversion or range check is applied here.
    /// </summary>
    public readonly double? Angle;

    public override RepresentationItemId RepresentationItemId => RepresentationItemId.RevolvedAreaSolid;

    /// <summary>
    /// Missing references become IfcId.Null and a missing angle becomes null; the same mapping
    /// holds in each of the three public constructors.
    /// </summary>
    public RevolvedAreaSolid(Ifc2x3.IfcRevolvedAreaSolid item) : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.SweptArea.HasValue ? item.SweptArea.Value : IfcId.Null, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.Axis.HasValue ? item.Axis.Value : IfcId.Null, item.Angle.HasValue ? item.Angle.Value : null) { }
    public RevolvedAreaSolid(Ifc4.IfcRevolvedAreaSolid item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.SweptArea.HasValue ? item.SweptArea.Value : IfcId.Null, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.Axis.HasValue ? item.Axis.Value : IfcId.Null, item.Angle.HasValue ? item.Angle.Value : null) { }
    public RevolvedAreaSolid(Ifc4x3Add2.IfcRevolvedAreaSolid item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.SweptArea.HasValue ? item.SweptArea.Value : IfcId.Null, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.Axis.HasValue ? item.Axis.Value : IfcId.Null, item.Angle.HasValue ? item.Angle.Value : null) { }
    protected RevolvedAreaSolid(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcId sweptArea, IfcId position, IfcId axis, double? angle) : base(version, ifcId, sweptArea, position)
    {
      Axis = axis;
      Angle = angle;
    }

    /// <summary>
    /// Each of the three IfcId arguments becomes a Null entry when its IsNull is true. angle is a
    /// plain double and is always written as a value entry. Example: Spawn(db, area, IfcId.Null,
    /// IfcId.Null, 1.5) writes Null for position and axis and the value 1.5.
    /// </summary>
    public static RevolvedAreaSolid Spawn(Database db, IfcId sweptArea, IfcId position, IfcId axis, double angle)
    {
      switch (db.Version)
      {
        case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
          Ifc2x3.IfcRevolvedAreaSolid ifc2x3 = Ifc2x3.IfcRevolvedAreaSolid.Spawn(db.Database2x3, sweptArea.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, sweptArea), position.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position), axis.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, axis), new Entry<double>(DataEntry.Value, angle));
          return new RevolvedAreaSolid(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, ifc2x3.IfcId, sweptArea, position, axis, angle);
        case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
          Ifc4.IfcRevolvedAreaSolid ifc4 = Ifc4.IfcRevolvedAreaSolid.Spawn(db.Database4, sweptArea.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, sweptArea), position.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position), axis.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, axis), new Entry<double>(DataEntry.Value, angle));
          return new RevolvedAreaSolid(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, ifc4.IfcId, sweptArea, position, axis, angle);
        case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
          Ifc4x3Add2.IfcRevolvedAreaSolid ifc4x3Add2 = Ifc4x3Add2.IfcRevolvedAreaSolid.Spawn(db.Database4x3Add2, sweptArea.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, sweptArea), position.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position), axis.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, axis), new Entry<double>(DataEntry.Value, angle));
          return new RevolvedAreaSolid(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, ifc4x3Add2.IfcId, sweptArea, position, axis, angle);
        // Other versions throw NotImplementedException with the version name.
        default:
          throw new NotImplementedException(db.Version.ToString());
      }
    }
  }
}
