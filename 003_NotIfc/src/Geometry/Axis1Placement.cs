/*
 * Wraps a one-axis placement from any of the three schema databases, storing its axis direction id
 * here and passing its location id to the Placement base. Reading an existing item maps absent
 * Location or Axis attributes to IfcId.Null; Spawn writes a new item for the database's version,
 * turning IfcId.Null arguments into null entries, and returns a wrapper built from the new item's
 * id and those same arguments.
 */
using Obtevia.MicroIfc;

namespace NotIfc.Geometry
{
    public sealed class Axis1Placement : Placement
    {
        /// <summary>
        /// IfcId.Null when the item has no axis attribute, so callers need to check IsNull before
        /// following it.
        /// </summary>
        public readonly IfcId Axis;

        override public RepresentationItemId RepresentationItemId => RepresentationItemId.Axis1Placement;


        public Axis1Placement(Ifc2x3.IfcAxis1Placement item)
            : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.Location.HasValue ? item.Location.Value : IfcId.Null, item.Axis.HasValue ? item.Axis.Value : IfcId.Null)
        { }
        public Axis1Placement(Ifc4.IfcAxis1Placement item)
            : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.Location.HasValue ? item.Location.Value : IfcId.Null, item.Axis.HasValue ? item.Axis.Value : IfcId.Null)
        { }
        public Axis1Placement(Ifc4x3Add2.IfcAxis1Placement item)
            : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.Location.HasValue ? item.Location.Value : IfcId.Null, item.Axis.HasValue ? item.Axis.Value : IfcId.Null)
        { }
        /// <summary>
        /// Every public constructor and every Spawn branch ends here, so location always goes to
        /// the base and only the axis is kept in this class.
        /// </summary>
        private Axis1Placement(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcId location, IfcId axis) : base(version, ifcId, location)
        {
            Axis = axis;
        }

        /// <summary>
        /// The branches differ only in the schema namespace and the database property they use,
        /// such as Database4 for Ifc4Add2Tc1; an unknown version throws NotImplementedException
        /// before anything is written.
        /// </summary>
        public static Axis1Placement Spawn(Database db, IfcId location, IfcId axis)
        {
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                    {
                        var item = Ifc2x3.IfcAxis1Placement.Spawn(
                            db.Database2x3,
                            location.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, location),
                            axis.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, axis));
                        // The wrapper takes location and axis from the arguments rather than
                        // re-reading the new item, so its fields match what was requested.
                        return new Axis1Placement(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, location, axis);
                    }
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    {
                        var item = Ifc4.IfcAxis1Placement.Spawn(
                            db.Database4,
                            location.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, location),
                            axis.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, axis));
                        return new Axis1Placement(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, location, axis);
                    }
                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    {
                        var item = Ifc4x3Add2.IfcAxis1Placement.Spawn(
                            db.Database4x3Add2,
                            location.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, location),
                            axis.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, axis));
                        return new Axis1Placement(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, location, axis);
                    }
                default: throw new System.NotImplementedException(db.Version.ToString());
            }
        }
    }
}
