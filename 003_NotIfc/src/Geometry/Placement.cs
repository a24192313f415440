/*
 * Abstract base for placements that holds the Location id shared by its subclasses. The public
 * constructors read Location from an item of one of three IFC schema versions and map a missing
 * entry to IfcId.Null. Subclasses chain through the protected constructor. Spawn cannot create an
 * instance.
 */
using Obtevia.MicroIfc;
using System;

namespace NotIfc.Geometry
{
    /// <summary>
    /// Abstract base of placements, given by the location of their origin. 
    /// </summary>
    public abstract class Placement : GeometricRepresentationItem
    {
        /// <summary>
        /// Id of the origin location; IfcId.Null when the entry had no value.
        /// </summary>
        public readonly IfcId Location;

        public override RepresentationItemId RepresentationItemId { get { return RepresentationItemId.Placement; } }

        /// <summary>
        /// Public, but since the class is abstract it can only run as part of a derived class's
        /// constructor chain.
        /// </summary>
        public Placement(NotIfc.Ifc2x3.IfcPlacement item) : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.Location.HasValue ? item.Location.Value : NotIfc.IfcId.Null) { }

        public Placement(NotIfc.Ifc4.IfcPlacement item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.Location.HasValue ? item.Location.Value : NotIfc.IfcId.Null) { }

        public Placement(NotIfc.Ifc4x3Add2.IfcPlacement item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.Location.HasValue ? item.Location.Value : NotIfc.IfcId.Null) { }

        /// <summary>
        /// Protected so that derived placements can pass their own version and id.
        /// </summary>
        protected Placement(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcId location) : base(version, ifcId)
        {
            Location = location;
        }

        /// <summary>
        /// Always throws. For each of the three known versions it throws an Exception naming the
        /// abstract schema type; for any other version it throws NotImplementedException.
        /// </summary>
        public static Placement Spawn(Database db, IfcId location)
        {
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                    throw new System.Exception("Ifc2x3Tc1.IfcPlacement is abstract.");
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    throw new System.Exception("Ifc4Add2Tc1.IfcPlacement is abstract.");
                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    throw new System.Exception("Ifc4x3Add2.IfcPlacement is abstract.");
                default:
                    throw new System.NotImplementedException(db.Version.ToString());
            }
        }
    }
}
