/*
 * Abstract base that the geometric wrappers derive from. It passes only the schema version and
 * IfcId on to RepresentationItem. Its Spawn always throws, since each handled version reports this
 * entity as abstract.
 */
using System;
using Obtevia.MicroIfc;
using NotIfc.Ifc2x3;

namespace NotIfc.Geometry
{
    public abstract class GeometricRepresentationItem : RepresentationItem
    {
        #region Constructors

        public override RepresentationItemId RepresentationItemId => RepresentationItemId.GeometricRepresentationItem;
        /// <summary>
        /// The public constructors only record which schema version the source entity came from.
        /// Subclasses override RepresentationItemId to report their own kind.
        /// </summary>
        public GeometricRepresentationItem(IfcGeometricRepresentationItem item) : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId) { }
        public GeometricRepresentationItem(Ifc4.IfcGeometricRepresentationItem item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId) { }
        public GeometricRepresentationItem(Ifc4x3Add2.IfcGeometricRepresentationItem item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId) { }
        /// <summary>
        /// Protected entry point that every subclass constructor here chains to.
        /// </summary>
        protected GeometricRepresentationItem(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId) : base(version, ifcId) { }

        #endregion

        #region Spawn

        public static GeometricRepresentationItem Spawn(Database db)
        {
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                    throw new Exception("Ifc2x3Tc1.IfcGeometricRepresentationItem is abstract.");
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    throw new Exception("Ifc4Add2Tc1.IfcGeometricRepresentationItem is abstract.");
                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    throw new Exception("Ifc4x3Add2.IfcGeometricRepresentationItem is abstract.");
                // Unknown versions throw NotImplementedException instead of the plain Exception.
                default: throw new NotImplementedException(db.Version.ToString());
            }
        }

        #endregion
    }
}
