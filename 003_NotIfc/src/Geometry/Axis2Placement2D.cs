/*
 * Wraps a two-dimensional placement with a location and a reference direction, built either from
 * an existing item of one of three schema versions or by Spawn writing a new one. Both paths share
 * the private constructor, which hands the location to the Placement base and keeps the reference
 * direction here. Absent attributes and IfcId.Null arguments are the same state: reading turns a
 * missing attribute into IfcId.Null, and Spawn turns IfcId.Null into a DataEntry.Null entry.
 */
using Obtevia.MicroIfc;

namespace NotIfc.Geometry
{
    public sealed class Axis2Placement2D : Placement, IAxis2Placement
    {
        /// <summary>
        /// IfcId.Null when no reference direction was recorded; the class holds only the id and
        /// neither resolves nor checks the direction it points to.
        /// </summary>
        public readonly IfcId RefDirection;

        override public RepresentationItemId RepresentationItemId => RepresentationItemId.Axis2Placement2D;


        public Axis2Placement2D(Ifc2x3.IfcAxis2Placement2D item)
            : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.Location.HasValue ? item.Location.Value : IfcId.Null, item.RefDirection.HasValue ? item.RefDirection.Value : IfcId.Null)
        { }
        public Axis2Placement2D(Ifc4.IfcAxis2Placement2D item)
            : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.Location.HasValue ? item.Location.Value : IfcId.Null, item.RefDirection.HasValue ? item.RefDirection.Value : IfcId.Null)
        { }
        public Axis2Placement2D(Ifc4x3Add2.IfcAxis2Placement2D item)
            : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.Location.HasValue ? item.Location.Value : IfcId.Null, item.RefDirection.HasValue ? item.RefDirection.Value : IfcId.Null)
        { }
        private Axis2Placement2D(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcId location, IfcId refDirection) : base(version, ifcId, location)
        {
            RefDirection = refDirection;
        }

        /// <summary>
        /// Example: on an Ifc4Add2Tc1 database, Spawn(db, pointId, IfcId.Null) writes through
        /// db.Database4 a value entry for the location and a null entry for the reference
        /// direction, then returns a wrapper whose RefDirection is IfcId.Null and whose id is the
        /// new item's.
        /// </summary>
        public static Axis2Placement2D Spawn(Database db, IfcId location, IfcId refDirection)
        {
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                    {
                        var item = Ifc2x3.IfcAxis2Placement2D.Spawn(
                            db.Database2x3,
                            location.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, location),
                            refDirection.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, refDirection));
                        return new Axis2Placement2D(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, location, refDirection);
                    }
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    {
                        var item = Ifc4.IfcAxis2Placement2D.Spawn(
                            db.Database4,
                            location.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, location),
                            refDirection.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, refDirection));
                        return new Axis2Placement2D(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, location, refDirection);
                    }
                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    {
                        var item = Ifc4x3Add2.IfcAxis2Placement2D.Spawn(
                            db.Database4x3Add2,
                            location.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, location),
                            refDirection.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, refDirection));
                        return new Axis2Placement2D(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, location, refDirection);
                    }
                // Thrown for a version with no branch; no entity is created before it.
                default: throw new System.NotImplementedException(db.Version.ToString());
            }
        }
    }
}
