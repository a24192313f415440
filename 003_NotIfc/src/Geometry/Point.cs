/*
 * Abstract base for points from any of three IFC schema versions. It carries only the version and
 * id, through the public item constructors or the protected one. Spawn cannot create a point: it
 * always throws.
 */
using Obtevia.MicroIfc;
using System;

namespace NotIfc.Geometry
{
    /// <summary>
    /// The point represents a location in either 2D or 3D space. 
    /// </summary>
    public abstract class Point : GeometricRepresentationItem
    {
        /// <summary>
        /// Subclasses such as PointOnCurve and PointOnSurface override this with their own kind.
        /// </summary>
        public override RepresentationItemId RepresentationItemId { get { return RepresentationItemId.Point; } }

        public Point(NotIfc.Ifc2x3.IfcPoint item) : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId) { }

        public Point(NotIfc.Ifc4.IfcPoint item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId) { }

        public Point(NotIfc.Ifc4x3Add2.IfcPoint item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId) { }

        /// <summary>
        /// Used by subclasses that add their own fields.
        /// </summary>
        protected Point(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId) : base(version, ifcId) { }

        /// <summary>
        /// For each of the three known versions it throws an Exception naming the abstract schema
        /// type. Any other version gets NotImplementedException.
        /// </summary>
        public static Point Spawn(Database db)
        {
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                    throw new System.Exception("Ifc2x3Tc1.IfcPoint is abstract.");
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    throw new System.Exception("Ifc4Add2Tc1.IfcPoint is abstract.");
                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    throw new System.Exception("Ifc4x3Add2.IfcPoint is abstract.");
                default:
                    throw new System.NotImplementedException(db.Version.ToString());
            }
        }
    }
}
