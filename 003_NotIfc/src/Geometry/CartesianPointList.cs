/*
 * Wraps a cartesian point list from either the Ifc4Add2Tc1 or the Ifc4x3Add2 schema as a geometric
 * representation item tagged CartesianPointList. Both public constructors chain to the protected
 * one, which passes the version and IfcId to the base.
 */
using Obtevia.MicroIfc;
using System;

namespace NotIfc.Geometry
{
    public abstract class CartesianPointList : GeometricRepresentationItem
    {

        public override RepresentationItemId RepresentationItemId => RepresentationItemId.CartesianPointList;

        /// <summary>
        /// Each public constructor picks the schema version from its parameter's type, so callers
        /// pass only the source entity.
        /// </summary>
        public CartesianPointList(NotIfc.Ifc4.IfcCartesianPointList item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId) { }
        public CartesianPointList(NotIfc.Ifc4x3Add2.IfcCartesianPointList item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId) { }
        protected CartesianPointList(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId) : base(version, ifcId) { }

        /// <summary>
        /// Never returns an instance: it throws for each of the three known versions and throws
        /// NotImplementedException with the version name for any other.
        /// </summary>
        public static CartesianPointList Spawn(Database db)
        {
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                    throw new Exception($"Ifc2x3Tc1.IfcCartesianPointList does not exist.");
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    throw new Exception($"Ifc4Add2Tc1.IfcCartesianPointList is abstract.");
                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    throw new Exception($"Ifc4x3Add2.IfcCartesianPointList is abstract.");
                default:
                    throw new NotImplementedException(db.Version.ToString());
            }
        }

    }

}
